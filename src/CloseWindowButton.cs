/*
 * Closes a menu window by playing the click sound and toggling its MenuBarButton inactive.
 */
using UnityEngine;

public class CloseWindowButton : MonoBehaviour {

    public MenuBarButton target;
    public AudioClip clickSound;

    public virtual void Close() {
        Singleton<SoundSetting>.Instance.PlaySound(clickSound);
        target.ToggleActive(false);
    }
}
