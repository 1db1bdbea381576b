/*
 * Plays one achievement popup: it sets the text and icon and runs an alpha tween from its start.
 * isOccupied stays true until the tween finishes, which then calls the callback given to Init.
 * Init must run before the first Show so the finish handler is attached. EventDelegate.Set
 * replaces any earlier handlers.
 */
using UnityEngine;

public class AchievementsToastManager : MonoBehaviour {

	public UILabel achiDescription;
	public UISprite achiIcon;
	public TweenAlpha tweener;

	public int maxIconWidth;

	private System.Action tweenFinishedAct;
	
	private bool occupied;

	public bool isOccupied {
		get {
			return occupied;
		}
		private set {
			occupied = value;
		}
	}

	public void Init(System.Action onTweenFinishedAction) {
		tweenFinishedAct = onTweenFinishedAction;
		EventDelegate.Set(tweener.onFinished, TweenFinished);
	}
	
	public void Show(string desc, string icName) {
		achiDescription.text = desc;
		achiIcon.spriteName = icName;
		MakePictureFit(achiIcon);
		
		tweener.ResetToBeginning();
		tweener.PlayForward();
		
		isOccupied = true;
	}
	
	/// <summary>
	/// Sizes the sprite to its native pixels first. Only if that is wider than maxIconWidth is it
	/// shrunk with height following width. For example, 200 wide with a maximum of 128 becomes 128
	/// wide, with its height scaled to match.
	/// </summary>
	private void MakePictureFit(UISprite pic) {
		pic.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		pic.MakePixelPerfect();
		if(pic.width > maxIconWidth) {
			pic.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			pic.width = maxIconWidth;
		}
	}
	
	private void TweenFinished() {
		isOccupied = false;
		tweenFinishedAct();
	}
}
