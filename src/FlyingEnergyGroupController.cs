/*
 * Runs every flying-energy controller found beneath this object as one group. Initialize gathers
 * the child controllers and initializes each one with this object as container, and ToggleFlying
 * starts them one after another while turning them off happens all at once.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class FlyingEnergyGroupController : MonoBehaviour, IFlyingEnergyController {

	private List<IFlyingEnergyController> childrenControllers;

	public float timeBetweenStarts = 0.2f;

	public void Initialize(GameObject container = null) {
		childrenControllers = new List<IFlyingEnergyController>(gameObject.GetComponentsInChildren<IFlyingEnergyController>(true)); // Get all
		// GetComponentsInChildren also returns this object's own controller, which must be removed
		// so it does not initialize or toggle itself.
		childrenControllers.Remove(this); // Remove Self
		
		foreach(IFlyingEnergyController ifc in childrenControllers) {
			ifc.Initialize(gameObject);
		}
	}

	public void ToggleFlying(bool state) {
		
		if(this.gameObject.activeInHierarchy) {
			// A staggered start still running would switch children back on after a stop.
			StopAllCoroutines();
			StartCoroutine(FlyingAction(state));
		} else if(state == false){
			TurnOffInstant();
		}
	}

	/// <summary>
	/// When starting, children begin timeBetweenStarts apart, e.g. three children at 0.2 start at
	/// 0, 0.2 and 0.4 seconds. When stopping, there is no wait, so all of them stop in the same
	/// frame.
	/// </summary>
	IEnumerator FlyingAction(bool state) {
		foreach(IFlyingEnergyController ifc in childrenControllers) {
			ifc.ToggleFlying(state);
			
			if(state == true) {
				yield return new WaitForSeconds(timeBetweenStarts);
			}
		}
	}
	
	public void TurnOffInstant() {
		foreach(IFlyingEnergyController ifc in childrenControllers) {
			ifc.TurnOffInstant();
		}
	}
}
