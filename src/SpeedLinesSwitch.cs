/*
 * Shows its own object and fades the speed-line sprites in as the click rate rises from
 * slTurnOnThreshold to slFullOpacity, and hides the object below the threshold.
 */
using UnityEngine;

public class SpeedLinesSwitch : MonoBehaviour, IBackgroundElement, IStateful {

	public Animator slAnim;
	public BackgroundController_Generic bgController;
	public GameObject speedlineGo;
	
	public float slTurnOnThreshold = 3f;
	public float slFullOpacity = 5f;

	void Start() {
		bgController.SubscribeForUpdates(this);
		// Rate 0 is below the default threshold of 3, so the lines start hidden.
		AffectByClickRate(0);
	}

	#region IBackgroundElement implementation
	public void AffectByClickRate (float cRate) {
		if (cRate > slTurnOnThreshold && !gameObject.activeSelf) {
			gameObject.SetActive(true);
		}

		// A rate exactly at the threshold leaves the active state as it is and changes no alpha.
		if (cRate < slTurnOnThreshold && gameObject.activeSelf) {
			gameObject.SetActive(false);
		}

		if (cRate > slTurnOnThreshold) {
			if (cRate > slFullOpacity) {
				// Clamped so the factor never passes the full-opacity end of the range.
				cRate = slFullOpacity;
			}

			float speedLineAlpha = ClickRateCounter.ClickRateToFactor(cRate, slTurnOnThreshold, slFullOpacity);
			SetSpeedLineTransparency(speedLineAlpha);
		}
	}

	private void SetSpeedLineTransparency (float alpha) {
		SpriteRenderer[] rends = speedlineGo.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer rend in rends) {
			// Sets the color to white with only alpha varying, which replaces any tint on these
			// sprites.
			rend.color = new Color(1, 1, 1, alpha);
		}
	}

	#endregion

	public bool IsActive () {
		if (gameObject == null || speedlineGo == null)
			return false;
		
		return true;
	}
}
