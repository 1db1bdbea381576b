/*
 * Plays its assigned clip through the shared SoundSetting instance.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
	public AudioClip sound;
	
	public void PlaySound()
	{
        Singleton<SoundSetting>.Instance.PlaySound(sound);
	}
}
