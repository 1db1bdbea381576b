/*
 * Registers with a background controller, the pooled main one when none is assigned, and switches
 * an animator bool on the click rates it receives.
 */
using UnityEngine;

public class BackgroundElementShaker : MonoBehaviour, IBackgroundElement, IStateful {

	public BackgroundController_Generic bgCont;

	public Animator shakingAnimator;
	public string turnShakingOnBoolName = "SpeedBarrierCrossed";

	public float shakingCrThreshold = 5f;
	public bool isShaking { get; private set; }

	void Start () {
		if(bgCont == null)
			bgCont = ScriptPool.GetInstance().mainBGController;
		bgCont.SubscribeForUpdates(this);

	}

	///<summary> Turns g1_shakable objects shaking ON/OFF and sets their params. </summary>
	public void AffectByClickRate(float clickRate) {
		// The threshold is inclusive: with 5, a rate of 5 shakes and 4.9 stops. isShaking mirrors
		// the animator bool.
		if(clickRate>=shakingCrThreshold) { // breaking the speed barrier
			isShaking = true;
			shakingAnimator.SetBool(turnShakingOnBoolName, true);
		} else {
			isShaking = false;
			shakingAnimator.SetBool(turnShakingOnBoolName, false);
		}
	}
	
	/// <summary>
	/// Reports inactive only when no animator is assigned.
	/// </summary>
	public bool IsActive() {
		if(shakingAnimator==null)
			return false;
		return true;
	}
}
