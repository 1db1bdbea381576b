/*
 * Plays the click sound, then opens the configured URL.
 */
using UnityEngine;

public class RedirectButton : MonoBehaviour {

	public AudioClip clickSound;
	public string targetURL;

	public void WasClicked() {
		Singleton<SoundSetting>.Instance.PlaySound (clickSound);
		Application.OpenURL (targetURL);
	}
}
