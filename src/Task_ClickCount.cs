/*
 * Advances the task on each click reported by the shared click listener from ScriptPool. It
 * supplies plural and singular texts to the base criterion class.
 */
using UnityEngine;

public class Task_ClickCount : TaskCriterionGeneric {
	/// <summary>
	/// Static, so every instance shares it; it is fetched in Setup, which must run before any
	/// subscribe or unsubscribe.
	/// </summary>
	private static ClickListener hamsterClickListener;
	
	private static string progressStringFormatC = "{0} clicks left";
	private static string descriptionStringFormatC = "Click {0} times.";
	
	private static string progressStringFormatC_singular = "{0} click left";
	private static string descriptionStringFormatC_singular = "Click {0} time.";

	public override void Setup (string name, float criterion, CriterionChangedEvent cce, float energyReward, float epsReward, bool firstInSession = false, float progress = 0) {
		SetUIStringFormats(descriptionStringFormatC, progressStringFormatC, descriptionStringFormatC_singular, progressStringFormatC_singular);
		hamsterClickListener = ScriptPool.GetHamsterCL();
		SetCriterionChangedHandler(cce);
	}
	
	/// <summary>
	/// Only forwards the click; the new progress value is computed when the task calls
	/// UpdateProgress.
	/// </summary>
	private void RegisterClick () {
		criterionChangedHandler();
	}
	
	public override void UnsetCriterionChangedHandler (CriterionChangedEvent cce) {
		base.UnsetCriterionChangedHandler (cce);
		hamsterClickListener.OnHamsterClickEvent -= RegisterClick;
	}
	
	/// <summary>
	/// Subscribes to clicks each time a handler is set, so each set should be paired with an unset
	/// to avoid counting one click more than once.
	/// </summary>
	public override void SetCriterionChangedHandler (CriterionChangedEvent cce) {
		base.SetCriterionChangedHandler (cce);
		hamsterClickListener.OnHamsterClickEvent += RegisterClick;
	}
}
