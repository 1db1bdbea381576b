/*
 * A clickable animated element. When its animator's base layer is in neither the active state nor
 * a secondary active state, a click fires the trigger, plays the sound and raises OnClickEvent.
 * Clicks during those states are dropped.
 */
using UnityEngine;

public class ClickListener_Pipe : ClickListener_UIElement {

	public Animator animator;
    public string[] secondaryActiveStateNames;

	public string onClickTriggerName = "Clicked";
	public string activeStateName = "Pipe02Move";

    public delegate void OnClickEventHandler();
    public event OnClickEventHandler OnClickEvent;

    public bool InMotion{
        get {
            if (secondaryActiveStateNames != null) {
                foreach (string state in secondaryActiveStateNames) {
                    // Only layer 0 is checked; states on other layers do not count as motion.
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName(state)) {
                        return true;
                    }
                }
            }
            
            return animator.GetCurrentAnimatorStateInfo(0).IsName(activeStateName);
        }
    }

	protected override void OnClick() {
        if (!InMotion) {
            ClickAction();
            FireOnClickEvent();
        }
    }

    /// <summary>
    /// Virtual so that subclasses can extend the action; ClickListener_Food also invokes it by name
    /// from a timer.
    /// </summary>
    protected virtual void ClickAction() {
        animator.SetTrigger(onClickTriggerName);
        Singleton<SoundSetting>.Instance.PlaySound(clickSound);
    }

    /// <summary>
    /// Game mode switches are ignored by pipes.
    /// </summary>
    protected override void OnGameModeSwitched(bool isModeSpecial) {
    }

    protected void FireOnClickEvent() {
        if (OnClickEvent != null) {
            OnClickEvent();
        }
    }
}
