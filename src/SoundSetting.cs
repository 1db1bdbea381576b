using UnityEngine;

/// <summary>
/// Holds whether sounds and music are on, saved in PlayerData, plays one-shot sounds through
/// AudioManager and keeps one music source.
/// </summary>
public class SoundSetting : Singleton<SoundSetting>
{
	private bool soundOn = true;
	private bool musicOn = true;
	private AudioClip defaultMusic;
	private AudioSource musicSource;
	private bool inited;

	public bool SoundOn
	{
		get { Init(); return soundOn; }
	}

	/// <summary>
	/// Turning music off stops it; turning it on plays the clip it had again.
	/// </summary>
	public bool MusicOn
	{
		get { Init(); return musicOn; }
		set
		{
			Init();
			musicOn = value;
			Singleton<PlayerData>.Instance.SaveMusicSetting(value);
			if (musicOn && musicSource.clip != null)
			{
				musicSource.Play();
			}
			else
			{
				musicSource.Stop();
			}
		}
	}

	void Awake()
	{
		Init();
	}

	/// <summary>
	/// Loads the settings and makes the music source, on an object of its own, once: in Awake or at
	/// the first call that comes before it.
	/// </summary>
	void Init()
	{
		if (inited)
		{
			return;
		}
		inited = true;
		musicSource = new GameObject("Music").AddComponent<AudioSource>();
		musicSource.transform.parent = transform;
		musicSource.playOnAwake = false;
		soundOn = Singleton<PlayerData>.Instance.LoadSoundSetting();
		musicOn = Singleton<PlayerData>.Instance.LoadMusicSetting();
	}

	public void SwitchSoundState()
	{
		SwitchSoundState(!SoundOn);
	}

	public void SwitchSoundState(bool on)
	{
		Init();
		soundOn = on;
		Singleton<PlayerData>.Instance.SaveSoundSetting(on);
	}

	public void PlaySound(AudioClip clip)
	{
		Init();
		if (soundOn && clip != null)
		{
			Singleton<AudioManager>.Instance.Play(clip);
		}
	}

	public void PlaySource(AudioSource source)
	{
		Init();
		if (soundOn)
		{
			source.Play();
		}
	}

	/// <summary>
	/// The music the game returns to after a special mode; it starts playing at once.
	/// </summary>
	public void SetDefaultMusic(AudioClip clip)
	{
		defaultMusic = clip;
		PlayMusic(clip, true);
	}

	public void PlayMusic(bool loop)
	{
		PlayMusic(defaultMusic, loop);
	}

	public void PlayMusic(AudioClip clip, bool loop)
	{
		Init();
		musicSource.clip = clip;
		musicSource.loop = loop;
		if (musicOn && clip != null)
		{
			musicSource.Play();
		}
	}
}
