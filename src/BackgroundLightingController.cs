/*
 * Moves a light object between two positions according to click rate. It subscribes to the main
 * background controller in Start and unsubscribes on destroy.
 */
using UnityEngine;

public class BackgroundLightingController : MonoBehaviour, IBackgroundElement, IStateful {
	
	private BackgroundLookController lookController;

	public Vector3 minimumLightingPosition;
	public Vector3 maximumLightingPosition;
	private Vector3 movementSpace;
	
	public float minimumLightingLimitRate = 1f;	
	public float maximumLightingLimitRate = 5f;	
	
	void Start () {
		lookController = ScriptPool.GetInstance().mainBGController;
		lookController.SubscribeForUpdates(this);
		
		// Computed once in Start, so later changes to either position do not affect the range.
		movementSpace = maximumLightingPosition - minimumLightingPosition;
	}
	
	/// <summary>
	/// The rate is clamped into the limits before mapping. The light is then tweened linearly over
	/// 0.2 seconds to the mapped point along movementSpace.
	/// </summary>
	public void AffectByClickRate(float clickRate) {
		
		if(clickRate < minimumLightingLimitRate) 
			clickRate = minimumLightingLimitRate;
		
		if(clickRate > maximumLightingLimitRate)
			clickRate = maximumLightingLimitRate;
		
		iTween.MoveTo(gameObject, iTween.Hash("position", minimumLightingPosition + movementSpace * ClickRateToPositionFactor(clickRate), "time", 0.2f, "easetype", iTween.EaseType.linear));
	}
	
	/// <summary>
	/// Function giving factor value in [0,1] based on the hp formula. The faster the click rate, the brighter the light.
	/// </summary>
	private float ClickRateToPositionFactor(float clickRate) {
		// Prevents division by zero when the limits are equal. A rate of 0 can only get this far
		// when the minimum limit is 0 or less.
		if(clickRate == 0 || maximumLightingLimitRate == minimumLightingLimitRate) {
			return 0;
		}
		
		// With limits 1 and 5: a rate of 1 gives (-5+5)/4 = 0, 2 gives (-2.5+5)/4 = 0.625, and 5
		// gives (-1+5)/4 = 1. The factor climbs fast at low rates and flattens toward the top.
		return (-maximumLightingLimitRate * minimumLightingLimitRate / clickRate + maximumLightingLimitRate) / (maximumLightingLimitRate - minimumLightingLimitRate);
	}
	
	void OnDestroy() {
		lookController.UnsubscribeForUpdates(this);
	}
	
	public bool IsActive() {
		if(gameObject==null)
			return false;
		return true;
	}

}
