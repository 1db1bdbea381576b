using UnityEngine;

public class CyberelAdSuggestWindowCloseButton : MonoBehaviour {
	
	public TemporaryCyberelBoosterController awBoosterController;
	
	public FreeCyberelClickListener openButton;
	
	public GameObject thisWindow;
	
	public void OnPress(bool isPressed) {

		if(isPressed)	{
			// The close callback runs once, when this reverse tween ends, and not at the end of the
			// window's next opening.
			EventDelegate.Add(thisWindow.GetComponent<TweenPosition>().onFinished, new EventDelegate(awBoosterController, "CloseWindow"), true);
			thisWindow.GetComponent<TweenPosition>().PlayReverse();
		}
	}

}
