/*
 * Spawns a temporary GameObject with an AudioSource to play a clip, either attached to a moving
 * emitter or placed at a fixed world point, and schedules that object for destruction once the
 * clip has finished. The shorter overloads fill in volume and pitch with 1. MakeSoundObject
 * instead builds a source that does not play on its own, under a given parent.
 */
using UnityEngine;

public class AudioManager : Singleton<AudioManager>{
	/// <summary>
	/// The protected constructor stops outside code from creating instances with new.
	/// </summary>
	protected AudioManager() { }
	
	public AudioSource Play(AudioClip clip, Transform emitter) {
		return Play(clip, emitter, 1, 1);
	}
	
	public AudioSource Play(AudioClip clip, Transform emitter, float volume) {
		return Play(clip, emitter, volume, 1);
	}
	
	public AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch) {
		//Create an empty game object
		GameObject go = new GameObject ("Audio: " + clip.name);
		go.transform.position = emitter.position;
		// Setting the parent after the world position keeps the sound at the emitter's spot and
		// makes it follow the emitter as it moves.
		go.transform.parent = emitter;

		//Create the source
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play ();
		// The clip lasts its length divided by the pitch.
		GameObject.Destroy (go, clip.length / pitch);
		return source;
	}
	
	public AudioSource Play(AudioClip clip) {
		// With no point given, the clip plays at the world origin.
		return Play(clip, Vector3.zero);
	}
	
	public AudioSource Play(AudioClip clip, Vector3 point) {
		return Play (clip, point, 1, 1);
	}
	
	public AudioSource Play(AudioClip clip, Vector3 point, float volume) {
		return Play (clip, point, volume, 1);
	}
	
	public AudioSource Play(AudioClip clip, Vector3 point, float volume, float pitch) {
		//Create an empty game object
		GameObject go = new GameObject ("Audio: " + clip.name);
		go.transform.position = point;
		
		//Create the source
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play ();
		// For example, a 3-second clip at pitch 1.5 is destroyed after 2 seconds.
		GameObject.Destroy (go, clip.length / pitch);
		return source;
	}


	public static AudioSource MakeSoundObject(GameObject parent, AudioClip clip) 
	{
		//Create an empty game object
		GameObject go = new GameObject ("Audio: " + clip.name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
	
		//Create the source
		AudioSource source = go.AddComponent<AudioSource>();
		// Nothing here plays the source or destroys it later, so the caller owns the returned
		// source and its GameObject.
		source.playOnAwake = false;
		source.clip = clip;
		source.volume = 1;
		source.pitch = 1;

		return source;
	}
}
