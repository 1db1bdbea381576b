/*
 * Holds one ship's animator, text offsets and a snapshot of its transform taken at Start.
 * PlayOnClickAnimation passes a click rate to the animator, and RevertToSavedState restores the
 * snapshot.
 */
using UnityEngine;

public class SpaceshipController : MonoBehaviour {

	private TransformState baseTransformState;
	public Animator animator;
	public SuperModeToggle superModeController;

	public Vector3 bottomTextOffset, topTextOffset;
	
	static string OnClickAnimationSettingName = "ClickRate";

	void Start() {
		superModeController = ScriptPool.GetInstance().superModeToggle;
		// OnModeChanged has no body, so this subscription has no effect.
		superModeController.GameModeChanged += OnModeChanged;

		baseTransformState = new TransformState(this.transform);
	}
	
	public void PlayOnClickAnimation (float rate) {
		animator.SetFloat (OnClickAnimationSettingName, rate);
	}
	
	private void OnModeChanged(bool isSpecial) {
	}

	public void RevertToSavedState () {
		// Before Start runs there is no snapshot, so the call does nothing.
		if (baseTransformState == null) {
			return;
		}
		
		transform.localScale = baseTransformState.localScale;
		transform.localPosition = baseTransformState.localPosition;
		transform.localRotation = baseTransformState.localRotation;
	}
}
