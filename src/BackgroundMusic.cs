/*
 * Hands the assigned clip to the sound settings as default music.
 */
using UnityEngine;

public class BackgroundMusic : MonoBehaviour {
	
	public AudioClip backgroundMusicClip;


	void Awake () {
		Singleton<SoundSetting>.Instance.SetDefaultMusic(backgroundMusicClip);
	}
	
	void Update () {
	
	}
}
