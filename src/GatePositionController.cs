using UnityEngine;

/// <summary>
/// Sits on the gate view. The doors' slide reports here when it ends, and this tells the mode
/// switcher that the doors are in place.
/// </summary>
public class GatePositionController : MonoBehaviour
{
	public ModeSwitchController modeSwitcher;

	/// <summary>
	/// Called by the first door's TweenPosition when its slide finishes.
	/// </summary>
	public void OnDoorInPosition()
	{
		modeSwitcher.OnDoorVisuallyInPosition();
		modeSwitcher.OnDoorInPosition();
	}
}
