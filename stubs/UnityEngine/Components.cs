// Stand-in for Unity's art, audio, animation, particle, renderer and collider classes. Nothing is
// drawn or heard: each keeps the state the game sets (playing, clip, volume, last trigger, bool
// and float, enabled) so that it can be read back.
using System.Collections.Generic;

namespace UnityEngine {

/// <summary>Art loaded by a path that has no file is a blank placeholder named by that path.</summary>
public class Sprite : Object { }
public class Texture2D : Object { }
public class Material : Object {
	public int renderQueue = 2000;
}
/// <summary>A blank clip lasts a second.</summary>
public class AudioClip : Object {
	public float length { get { return 1f; } }
}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public float volume = 1f;
	public float pitch = 1f;
	public bool playOnAwake = true;
	public bool loop;
	public bool isPlaying { get; private set; }
	public void Play() { isPlaying = true; }
	public void Stop() { isPlaying = false; }
}

public static class AudioListener {
	public static bool pause { get; set; }
}

public struct AnimatorStateInfo {
	internal string name;
	public bool IsName(string stateName) { return name == stateName; }
}

public class Animator : Behaviour {
	internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
	public float speed = 1f;
	public string lastTrigger { get; private set; }
	public void SetTrigger(string name) { lastTrigger = name; }
	public void SetBool(string name, bool value) { parameters[name] = value; }
	public void SetFloat(string name, float value) { parameters[name] = value; }
	public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { name = lastTrigger }; }
}

public class ParticleSystem : Component {
	public float emissionRate = 10f;
	public float startLifetime = 5f;
	public float startSpeed = 5f;
	public int maxParticles = 1000;
	public bool isPlaying { get; private set; }
	public void Play() { isPlaying = true; }
}

public class Renderer : Component {
	[SerializeField] bool m_Enabled = true;
	[SerializeField] Material m_Material;
	public int sortingOrder;
	public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	public Material material {
		get { return m_Material ?? (m_Material = new Material { name = name }); }
		set { m_Material = value; }
	}
}

public class MeshRenderer : Renderer { }

public class SpriteRenderer : Renderer {
	public Sprite sprite;
	public Color color = Color.white;
}

public class TextMesh : Component {
	public string text = "";
	public Color color = Color.white;
}

public class Collider : Component {
	[SerializeField] bool m_Enabled = true;
	public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
}

public class BoxCollider : Collider { }

}
