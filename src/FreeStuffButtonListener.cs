/*
 * Handlers for three buttons, each of which only writes a line to the debug log.
 */
using UnityEngine;

public class FreeStuffButtonListener : MonoBehaviour {

	public void HandleFBButtonClick()
	{
		Debug.Log ("Facebook button pressed...");
	}

	public void HandleRateButtonClick()
	{
		Debug.Log ("Rate button pressed...");
	}

	public void HandleTwitterButtonClick()
	{
		Debug.Log ("Tweeting button pressed...");
	}
}
