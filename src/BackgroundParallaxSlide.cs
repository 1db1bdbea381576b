/*
 * Moves a background element in an endless loop: it tweens from a base point to the first end
 * point, jumps to the second end point, then tweens back to base. Each time it reaches the first
 * end point it picks a fresh random offset, shared by all three points, and a new speed drawn from
 * a range scaled by the click rate the background controller reports.
 */
using UnityEngine;

public class BackgroundParallaxSlide : MonoBehaviour, IBackgroundElement, IStateful {
	
	public Vector3 finalPosition1;
	public Vector3 finalPosition2;
	BackgroundController_Generic backgroundController;
	
	Vector3 basePosition;
	
	public float minSpeed;
	public float maxSpeed;
	public float allowedSpeedDifference = 1f;
	public float clickRateEffectFactor = 0.1f;
	
	public Vector3 moveUpFactor;
	public Vector3 moveDownFactor;
	
	
	/// <summary>
	/// Zero until the controller first reports a click rate, so the speed stays at minSpeed until
	/// then.
	/// </summary>
	float speedModifier;
	
	float speed;


	Vector3 target;
	string targetMethodName;


	Vector3 currentBasePosition;
	Vector3 currentFPos1;
	Vector3 currentFPos2;


	void Start () {
		
		
		basePosition = transform.localPosition;
		currentBasePosition = basePosition;
		currentFPos1 = finalPosition1;
		currentFPos2 = finalPosition2;
		
		backgroundController = ScriptPool.GetInstance().mainBGController;
		
		backgroundController.SubscribeForUpdates (this);
		
		speed = minSpeed;
		
		MoveToFinal1();
		
		
	}
	
	void Update () {
		
	}
	
	
	void MoveToFinal1()
	{
		target = currentFPos1;
		targetMethodName = "MoveToFinal2";
		
		RestartFlight();
	}
	
	void MoveToFinal2()
	{
		speed = CalculateSpeed();
		
		if(speed < minSpeed)
		{
			speed = minSpeed;
		}
		ModifiyStartPoint();
		transform.localPosition = currentFPos2;
		
		MoveToBase();
	}
	
	void MoveToBase()
	{
	
		target = currentBasePosition;
		targetMethodName = "MoveToFinal1";
		
		RestartFlight();
	}
	
	void RestartFlight()
	{
		// iTween calls targetMethodName by name when the tween finishes, which chains the loop;
		// islocal makes the positions relative to the parent.
		iTween.MoveTo(gameObject, iTween.Hash("position", target, "speed", speed, "oncomplete", targetMethodName, "easetype", iTween.EaseType.linear, "islocal", true ));
	}
	
	
	float CalculateSpeed()
	{
		// With minSpeed 1, maxSpeed 5, click rate 10 and factor 0.1 the modifier is 1, so the
		// speed is a random value from 1 to 5.
		float newSpeed = Random.Range(minSpeed, maxSpeed) * speedModifier;
		
		if(newSpeed > maxSpeed)
		{ newSpeed = maxSpeed;}
		else if (newSpeed < minSpeed)
		{ newSpeed = minSpeed;}
		
		return newSpeed;
	}
	
	
	public void AffectByClickRate (float clickRate) {
		
		speedModifier = clickRate * clickRateEffectFactor;
	}
	
	void ModifiyStartPoint()
	{
		Vector3 tweek = new Vector3(Random.Range(-moveDownFactor.x, moveUpFactor.x), Random.Range(-moveDownFactor.y, moveUpFactor.y), Random.Range(-moveDownFactor.z, moveUpFactor.z));
		
		currentBasePosition = basePosition + tweek;
		currentFPos1 = finalPosition1 + tweek;
		currentFPos2 = finalPosition2 + tweek;
	}
	
	public bool IsActive ()
	{
		return true;
	}
	
}
