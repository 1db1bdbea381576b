/*
 * Plays a falling animation for a food sprite when the reported click rate reaches a threshold,
 * the click listener is not moving and no earlier fall is still running. After each fall the
 * sprite stays visible for fadeDelay seconds, then its alpha fades in steps before another fall is
 * allowed. Clicking the food hides its renderer until the next fall turns it back on.
 */
using UnityEngine;
using System.Collections;


public class FallingFoodController : MonoBehaviour, IBackgroundElement, IStateful {
	
	
	public BackgroundController_Generic controller;
	
	public Animator fallingAnimator;
	
	public Uni2DSprite picture;
	
	public ClickListener_Pipe cl;
	
	bool allowByRate;
	
	Color32 normalColor;
	
	MeshRenderer picRenderer;
	
	public float fallingThreshold = 12;
	
	public string fallingAnimationTriggerName = "Fall";
	
	public float fadeDelay = 9;
	public float fadeDuration = 2;
	
	int numberOfStepsForFade = 20;
	
	bool allowByStatus = true;
	
	bool FallingIsAllowed { 
		get {
			return (allowByRate && allowByStatus && !cl.InMotion);
		}
		set {
		}
	}
	
	void Start () {
		
		if(controller == null)
		{
			controller = ScriptPool.GetInstance().mainBGController;
		}
		
		
		
		picRenderer = picture.gameObject.GetComponent<MeshRenderer>();
		
		cl.OnClickEvent += OnFoodClicked;
		
		normalColor = picture.VertexColor;
		
		controller.SubscribeForUpdates(this);
		// Tries a fall every 3 seconds after a 3 second start; Fall does nothing while any
		// condition blocks it.
		InvokeRepeating("Fall", 3, 3);
	}
	
	public void AffectByClickRate(float rate)
	{
		if(rate >= fallingThreshold)
		{
			allowByRate = true;
		}
		else
		{
			allowByRate = false;
		}
	}
	
	public void Fall()
	{
		if(FallingIsAllowed)
		{
			picRenderer.enabled = true;
			
			// Blocks further falls until the fade coroutine ends, about fadeDelay plus
			// fadeDuration seconds later.
			allowByStatus = false;
			
			fallingAnimator.SetTrigger(fallingAnimationTriggerName);
			
			StartCoroutine(Fade());
		}
		
	}
	
	IEnumerator Fade()
	{
		// Restores full color left over from the previous fade one second after the new fall
		// begins.
		Invoke("RestoreColor", 1);
		yield return new WaitForSeconds(fadeDelay);
		Color32 targetNoAlpha = new Color32(normalColor.r, normalColor.g, normalColor.b, 0);
		
		for(int i = 0; i < numberOfStepsForFade; i++)
		{
			// t = i/20 with the defaults, so the sprite fades evenly over the 20 steps.
			picture.VertexColor = Color32.Lerp(normalColor, targetNoAlpha, (float)i / numberOfStepsForFade);
			yield return new WaitForSeconds(fadeDuration / numberOfStepsForFade);
		}
		RestoreToStart();
	}
	
	void RestoreToStart ()
	{
		allowByStatus = true;
	}
	
	void RestoreColor()
	{
		picture.VertexColor = normalColor;
	}
	
	void OnFoodClicked ()
	{
		picRenderer.enabled = false;
	}
	
	
	public bool IsActive() {
		if(picRenderer == null || fallingAnimator == null)
		{ return false;}
		
		return true;
	}
	
}
