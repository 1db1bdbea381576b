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

	public bool SoundOn
	{
		get { return soundOn; }
	}

	/// <summary>
	/// Turning music off stops it; turning it on plays the clip it had again.
	/// </summary>
	public bool MusicOn
	{
		get { return musicOn; }
		set
		{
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
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.playOnAwake = false;
		soundOn = Singleton<PlayerData>.Instance.LoadSoundSetting();
		musicOn = Singleton<PlayerData>.Instance.LoadMusicSetting();
	}

	public void SwitchSoundState()
	{
		SwitchSoundState(!soundOn);
	}

	public void SwitchSoundState(bool on)
	{
		soundOn = on;
		Singleton<PlayerData>.Instance.SaveSoundSetting(on);
	}

	public void PlaySound(AudioClip clip)
	{
		if (soundOn && clip != null)
		{
			Singleton<AudioManager>.Instance.Play(clip);
		}
	}

	public void PlaySource(AudioSource source)
	{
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
		musicSource.clip = clip;
		musicSource.loop = loop;
		if (musicOn && clip != null)
		{
			musicSource.Play();
		}
	}
}
