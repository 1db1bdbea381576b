/*
 * Passes click-rate updates to the base background controller only while super mode is active or
 * the rate is zero or below; mode-switch notifications do nothing here.
 */
using UnityEngine;

public class SMBackgroundAppearance : BackgroundController_Generic {

	protected override void OnModeSwitch (bool isSpecial) {
	}

	protected override void UpdateBackgroundElements (float clickRate) {
		if (smt.IsSuperModeActive || clickRate <= 0) {
			base.UpdateBackgroundElements(clickRate);
		} 
	}
}
