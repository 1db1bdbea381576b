using UnityEngine;

public class CyberelAdSuggestWindowCloseButton : MonoBehaviour {
	
	public TemporaryCyberelBoosterController awBoosterController;
	
	public FreeCyberelClickListener openButton;
	
	public GameObject thisWindow;
	
	public void OnPress(bool isPressed) {

		if(isPressed)	{
			// The close callback is added on every press. Repeated presses add it again, so
			// CloseWindow runs once per handler when the reverse tween ends.
			thisWindow.GetComponent<TweenPosition>().onFinished.Add(new EventDelegate(awBoosterController, "CloseWindow"));
			thisWindow.GetComponent<TweenPosition>().PlayReverse();
		}
	}

}
