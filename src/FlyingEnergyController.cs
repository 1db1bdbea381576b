/*
 * Moves an energy sprite from its place in a window toward the main energy icon using a position
 * tween. Initialize works out the window's offset, and ToggleFlying and TurnOffInstant switch the
 * tween and its object on or off.
 */
using UnityEngine;

public class FlyingEnergyController : MonoBehaviour, IFlyingEnergyController {

	public TweenPosition energyFlyTweener;
	public GameObject mainEnergyIcon;
	private GameObject container;
	
	private bool flying;

	private Vector3 windowPosition;

	/// <summary>
	/// container must not be null despite the default; its parent's and grandparent's local
	/// positions are added to give the window offset.
	/// </summary>
	public void Initialize(GameObject container = null) {
		mainEnergyIcon = ScriptPool.GetInstance().mainEnergyIcon;
		Transform windowTransform = container.transform.parent;
		windowPosition = 
			windowTransform.localPosition + windowTransform.parent.localPosition;
	}

	public void FlyIteration() {
		energyFlyTweener.ResetToBeginning();
		// The target is the icon's local position relative to the window, so the tween ends on the
		// icon.
		energyFlyTweener.to = mainEnergyIcon.transform.localPosition - windowPosition;
		
		if(flying == true) {
			energyFlyTweener.PlayForward();
		}
		
		// When not flying, this disables both the tweener and its object, hiding the sprite.
		energyFlyTweener.enabled = flying;
		energyFlyTweener.gameObject.SetActive(flying);
	}
	
	public void ToggleFlying(bool state) {
		energyFlyTweener.ResetToBeginning();
		
		flying = state;

		if(state == true) {
			FlyIteration();
		}
	}
	
	public void TurnOffInstant() {
		energyFlyTweener.ResetToBeginning();
		
		this.flying = false;
		
		energyFlyTweener.enabled = this.flying;
		energyFlyTweener.gameObject.SetActive(this.flying);
	}	
}
