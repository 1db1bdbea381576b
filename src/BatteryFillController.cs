/*
 * Mirrors the battery's fill fraction on a progress bar, syncing once at start and then on each
 * change event.
 */
using UnityEngine;

public class BatteryFillController : MonoBehaviour {

	public UIProgressBar progressBar;

	void Start () {
		BatteryController.OnFillPercentageChange += UpdateProgressBar;
		UpdateProgressBar (Singleton<BatteryController>.Instance.CurrentFill);
	}

	void OnDestroy () {
		BatteryController.OnFillPercentageChange -= UpdateProgressBar;
	}

	void UpdateProgressBar(float fill){
		progressBar.value = fill;
	}
}
