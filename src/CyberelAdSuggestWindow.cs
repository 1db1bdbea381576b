/*
 * Hands one booster controller to the window and both of its buttons.
 */
using UnityEngine;

public class CyberelAdSuggestWindow : MonoBehaviour {

	public CyberelAdSuggestWindowCloseButton CloseButton;
	public CyberelShowAdButton ShowAdButton;
	public TemporaryCyberelBoosterController controller;

	/// <summary>
	/// Closing and the ad reward both act on the same controller.
	/// </summary>
	public void SetController(TemporaryCyberelBoosterController ctrl) {
		CloseButton.awBoosterController = ctrl;
		ShowAdButton.controller = ctrl;
		this.controller = ctrl;
	}
}
