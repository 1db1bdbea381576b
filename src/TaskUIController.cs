/*
 * Presents the current task in two places: a main-window label that is always present and a task
 * window that may or may not exist. Initialize sets up the always-present pieces.
 * TasksWindowManager assigns the window's scene references and then calls InitializeWindow, which
 * sets windowExists so window-only updates stop being skipped. UpdateUI moves between complete and
 * incomplete states only when the task's completion differs from the stored flag. Each state
 * toggles the claim button look, the glow, the particles and the blink tweens. Claim clicks go to
 * TaskManager when complete, or show a timed popup when not.
 */
using System.Linq;
using UnityEngine;

public class TaskUIController : MonoBehaviour, IMenuManager {
	
	public UIButton claimButton;
	public GameObject completedTick;
	public GameObject wrongTimePopup;
	public TaskManager manager;
	
	public UILabel MWProgressLabel;
	
	public UILabel TWProgressLabel;
	public UILabel DescriptionLabel;
	
	public float rewardLabelDistance = 60;
	public Vector3 baseLabelPosition;
	public UILabel EnergyRewardLabel;
	private UIWidget energyRewardLabelParent;
	public UILabel EPSRewardLabel;
	private UIWidget EPSRewardLabelParent;
	
	public UIPlayTween MenuOptionTweener;
	public GameObject MenuOptionObject;
	private TweenColor blinkTweener;
	private float blinkTweenerRate;
	
	public GameObject flyingEnergyContainer;
	private IFlyingEnergyController flyingEnergy;
	
	public GameObject activatedGlow;
	private TweenAlpha activatedGlowTweener;
	private float activatedGlowTweenerRate;
	
	public AudioClip clickSoundOnComplete;
	public AudioClip clickSoundOnIncomplete;
	
	private string normalButtonSpriteName;
	
	private bool complete = false;
	private TweenColor MWProgressLabelTweener;
	
	public GameObject completionParticle;
	
	public GameObject activeButtonParticle;
	
	private UIWidget claimButtonWidget;
	
	void Awake () {
		
	}
	
    public void Initialize () {
		// Single requires exactly one TweenColor in group 2 on the menu object and throws
		// otherwise. Its original duration is kept so SetBlinkRateFactor can scale it later.
		blinkTweener = MenuOptionObject.GetComponents<TweenColor>().Single(tc => tc.tweenGroup == 2);
		blinkTweenerRate = blinkTweener.duration;
		
		MWProgressLabelTweener = MWProgressLabel.gameObject.GetComponent<TweenColor>();
		SetIncomplete();
	}
	
	private bool windowExists = false;
	
	/// <summary>
	/// Reads fields that TasksWindowManager assigns just before calling this, so those fields must
	/// already be set.
	/// </summary>
	public void InitializeWindow () {
		
		activatedGlowTweener = activatedGlow.GetComponent<TweenAlpha>();
		activatedGlowTweenerRate = activatedGlowTweener.duration;
		
		normalButtonSpriteName = claimButton.normalSprite;
		
		flyingEnergy = flyingEnergyContainer.GetComponent<IFlyingEnergyController> ();
		flyingEnergy.Initialize(null);
		
		energyRewardLabelParent = EnergyRewardLabel.transform.parent.GetComponent<UIWidget>();
		EPSRewardLabelParent = EPSRewardLabel.transform.parent.GetComponent<UIWidget>();
		
		claimButtonWidget = claimButton.gameObject.GetComponent<UIWidget>();
		
		EventDelegate onClickEvent = new EventDelegate(HandleButtonClick);

        EventDelegate.Set(claimButton.onClick, onClickEvent);
		// Makes the idle particle draw behind the claim button widget.
		RenderQueueModifier rqm = activeButtonParticle.AddComponent<RenderQueueModifier>();
		rqm.m_target = claimButtonWidget;
        rqm.m_type = RenderQueueModifier.RenderType.BACK;
        windowExists = true;
		// Re-applies the stored state to the new window objects, passing isIniting so the menu
		// tween does not replay.
		if (complete) SetComplete(true);
		else SetIncomplete();
    }
	
	public void Deinitialize()
	{
        windowExists = false;
	}
	
	public void UpdateMainWindowText (string text) {
		MWProgressLabel.text = "Task: " + text;
	}
	
	public void UpdateTaskWindowText (string text) {
        // Window labels are skipped until a window exists; the main label at the top of UpdateUI
        // is always written.
        if (!windowExists) return;
		UpdateShadowedText(TWProgressLabel, text);
	}
	
	public void UpdateDescriptionText (string text) {
        if (!windowExists) return;
		UpdateShadowedText(DescriptionLabel, text);
	}
	
	public void UpdateUI (Task t) {
		UpdateMainWindowText(t.GetProgressString());
		UpdateTaskWindowText("Left: " + CustomFormatter.getFormattedFloatWithMinimumDigits(t.DistanceToCompletion(), 2));
		UpdateDescriptionText(t.GetDescription());
		
		// Switches state only on a change, so repeated progress events do not restart the tweens.
		if (t.IsCompleted() != complete) SwitchState();
	}
	
	public void SetIncomplete () {
		complete = false;
        if (windowExists) {
			completedTick.SetActive(false);
			claimButton.normalSprite = claimButton.disabledSprite;
			activatedGlow.SetActive(false);
			activeButtonParticle.SetActive(false);
		}
		
		// Rewinds the label tween and restores its starting colour so no mid-blink colour stays on
		// the label.
		MWProgressLabelTweener.enabled = false;
		MWProgressLabelTweener.ResetToBeginning();
		MWProgressLabel.color = MWProgressLabelTweener.from;
		
		ResetColorTweener(blinkTweener);
		
		SetBlinkRateFactor(1);
	}
	
	private void ResetColorTweener (TweenColor tc) { 
		tc.enabled = false;
		tc.ResetToBeginning();
		tc.value = tc.from;
	}
	
	/// <summary>
	/// Unlike SetIncomplete, this leaves blinkTweener's duration untouched.
	/// </summary>
	public void SetComplete (bool isIniting = false) {
		complete = true;
        if (windowExists) {
            completedTick.SetActive(true);
			claimButton.normalSprite = normalButtonSpriteName;
			activatedGlow.SetActive(true);
			activeButtonParticle.SetActive(true);
		}
		
		MWProgressLabelTweener.enabled = true;
		// The menu tween plays only on a real transition and not when the window is being rebuilt.
		if (!isIniting) {
			MenuOptionTweener.Play(true);
		}
		blinkTweener.enabled = true;
		HidePopup();
	}
	
	public void SwitchState () {
		if (complete)
		{
			SetIncomplete();
		}
		else
		{
			SetComplete();
		}
	}
	
	public void HandleButtonClick () {
		if (!complete)
		{
			Singleton<SoundSetting>.Instance.PlaySound(clickSoundOnIncomplete);
			// Cancels any pending hide so that repeated clicks keep the popup open for a full 3
			// seconds from the latest click.
			CancelInvoke("HidePopup");
			wrongTimePopup.SetActive(true);
			Invoke ("HidePopup", 3);
		}
		else
		{
			Singleton<SoundSetting>.Instance.PlaySound(clickSoundOnComplete);
			activeButtonParticle.SetActive(false);
			SpawnCompleteClickParticle();
			manager.ClaimTaskReward ();
			
			// Shortens the blink duration to 30% of its base while the reward is paid out, which
			// makes the blinking faster.
			SetBlinkRateFactor(0.3f);
		}
	}
	
	private void SpawnCompleteClickParticle () {
		GameObject clickParticle = Instantiate(completionParticle);
		
		RenderQueueModifier rqm = clickParticle.AddComponent<RenderQueueModifier>();
        rqm.m_target = claimButtonWidget;
        rqm.m_type = RenderQueueModifier.RenderType.BACK;
		
		clickParticle.transform.parent = claimButton.transform;
		clickParticle.transform.localPosition = Vector3.zero;
	}
	
	private void HidePopup () {
        if (windowExists) {
            wrongTimePopup.SetActive(false);
        }
	}
	
	void UpdateShadowedText (UILabel target, string text) {
		target.text = text;
		// The first child label holds the same text and serves as a shadow.
		target.transform.GetChild(0).GetComponent<UILabel>().text = text;
	}
	
	/// <summary>
	/// Both labels are hidden and repositioned first. A label is then shown only for a reward above
	/// zero, and when only an EPS reward exists the EPS label moves into the energy label's slot.
	/// </summary>
	public void SetUpRewardLabels (Task t) {
        if (!windowExists) return;
        RestoreRewardLabels();
        if (t.energyReward > 0) {
            EnergyRewardLabel.parent.gameObject.SetActive(true);
            EnergyRewardLabel.text = CustomFormatter.getFormattedFloatWithMinimumDigits(t.energyReward, 2);
        } else if (t.epsReward > 0) {
            UpdateAnchor(false);
        }
        if (t.epsReward > 0) {
			EPSRewardLabel.parent.gameObject.SetActive(true);
			EPSRewardLabel.text = CustomFormatter.getFormattedFloat(t.epsReward, 2) + "/s";
		}
	}
	
	public void RefreshRewardLabelText (float energyReward, float epsReward) {
		EnergyRewardLabel.text = CustomFormatter.getFormattedFloatWithMinimumDigits(energyReward, 2);
		EPSRewardLabel.text = CustomFormatter.getFormattedFloat(epsReward, 2) + "/s";
	}
	
	public void ToggleEnergyFlyingTween (bool state) {
        if (!windowExists) return;
        flyingEnergy.ToggleFlying(state);
    }
	
	public void ActivateUI () {
		Debug.Log("Tasks UI active");
	}
	
	private void RestoreRewardLabels () {
		EnergyRewardLabel.parent.gameObject.SetActive(false);
		EnergyRewardLabel.parent.transform.localPosition = baseLabelPosition;
		EPSRewardLabel.parent.gameObject.SetActive(false);
		UpdateAnchor(true);
	}
	
	private void UpdateAnchor (bool reset) {
		if(reset)
		{
			// Places the EPS label rewardLabelDistance below the energy label. With distance 60
			// and an energy bottom anchor at 10, the EPS bottom anchor becomes -50.
			EPSRewardLabelParent.bottomAnchor.absolute = energyRewardLabelParent.bottomAnchor.absolute - Mathf.RoundToInt(rewardLabelDistance);
			EPSRewardLabelParent.topAnchor.absolute = energyRewardLabelParent.topAnchor.absolute - Mathf.RoundToInt(rewardLabelDistance);
		}
		else
		{
			EPSRewardLabelParent.bottomAnchor.absolute = energyRewardLabelParent.bottomAnchor.absolute;
			EPSRewardLabelParent.topAnchor.absolute = energyRewardLabelParent.topAnchor.absolute;
		}
	}
	
	/// <summary>
	/// Scales from the stored base durations, so a factor of 1 restores the original rate and
	/// factors never compound.
	/// </summary>
	private void SetBlinkRateFactor (float factor) {
		blinkTweener.duration = blinkTweenerRate * factor;
        if (windowExists) {
			activatedGlowTweener.duration = activatedGlowTweenerRate * factor;
		}
	}
}
