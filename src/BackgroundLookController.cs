using UnityEngine;

public class BackgroundLookController : BackgroundController_Generic{
	public GameObject flyingBubble;
	public Vector3 flyingBubblePosition;
	public float flyingBubbleProhibitionDuration = 30f;

	public bool flyingBubbleAllowed = true;

	protected override void UpdateBackgroundElements (float clickRate){
		base.UpdateBackgroundElements (clickRate);
		// The bubble needs a click rate above 6 and is further limited by flyingBubbleAllowed.
		if (clickRate > 6)
			FlyBubble();
	}

	private void FlyBubble(){
		// This allows at most one bubble per flyingBubbleProhibitionDuration seconds (30 by
		// default).
		if (flyingBubbleAllowed) {
			GameObject l_bubble = Instantiate(flyingBubble, this.flyingBubblePosition,
		                                  Quaternion.identity);
			l_bubble.transform.parent = this.transform; //important to have bubbles and fish together
			l_bubble.GetComponent<FlyingBubble>().Fly();
			flyingBubbleAllowed = false;
			// Invoke looks the method up by name, so renaming AllowFlyingBubbles breaks the
			// re-enable without an error.
			Invoke ("AllowFlyingBubbles", flyingBubbleProhibitionDuration);
		}
	}

	void AllowFlyingBubbles(){
		flyingBubbleAllowed = true;
	}

	override protected void OnModeSwitch(bool isSpecial){
		if (!isSpecial){
			UpdateBackgroundElements(0f);
			crCount.StartCounting();
		} else {
			crCount.StopCounting();
			UpdateBackgroundElements(0f); //this line after pausing CRC as it turns GameObjects OFF, so we avoid Update calls after they became inactive.
		}
	}
}
