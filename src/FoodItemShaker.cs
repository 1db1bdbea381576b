/*
 * Makes a background element's children bob up and down while the click rate stays high. The
 * background controller pushes click rates in through AffectByClickRate, which switches shaking on
 * or off, and Update then scales each child's starting height by a sine factor. Start must record
 * the starting positions before any shaking happens.
 */
using System.Collections.Generic;

using UnityEngine;

public class FoodItemShaker : MonoBehaviour, IBackgroundElement, IStateful {

	private Transform[] children;
	private Dictionary<Transform, Vector3> initPosDict;
	
	public BackgroundController_Generic bgcontroller;
	public float minMult = 0.95f;
	public float maxMult = 1.0f;
	public float stepSize = 0.03f;
	
	public float startShakingThreshold = 8.0f;
	
	private float x;
	private bool isShaking = false;

	public void AffectByClickRate(float clickRate) {
		
		// Each branch needs the rate strictly past the threshold, so a rate equal to it leaves the
		// current state unchanged.
		if(isShaking && clickRate < startShakingThreshold) {
			isShaking = false;
			// Stopping puts every child back on its recorded starting position.
			foreach(Transform child in transform) child.localPosition = initPosDict[child];
			return;
		}
		
		if(!isShaking && clickRate > startShakingThreshold) {
			isShaking = true;
			return;
		}
	}
	
	// Use this for initialization
	void Start () {
		if(bgcontroller == null)
			bgcontroller = ScriptPool.GetInstance().mainBGController;
		
		bgcontroller.SubscribeForUpdates(this);
		
		PickInitialPositions();
	}

	void PickInitialPositions() {
		this.initPosDict = new Dictionary<Transform, Vector3>();
		
		foreach(Transform child in transform) {
			// Only children present at Start are recorded; a child added later has no key and
			// makes the lookups throw.
			this.initPosDict.Add(child, child.localPosition);
		}
	}

	// Update is called once per frame
	void Update () {
		if(isShaking) {
			ShakeChildren();
		}
	}
	
	void ShakeChildren() {
		float riseFactor = RiseFactor();
		foreach(Transform child in transform) {
			Vector3 initPosition = initPosDict[child];
			// Only the y coordinate is scaled, so children move vertically relative to the
			// parent's origin.
			child.localPosition = new Vector3(initPosition.x, initPosition.y * riseFactor, initPosition.z);
		}
	}
	
	/// <summary>
	/// Advances the phase by stepSize per frame and wraps it after 2π. With min 0.95 and max 1.0
	/// the spread is 0.05, so the result is 0.05·sin(x)+0.95, which runs from 0.90 to 1.00.
	/// </summary>
	private float RiseFactor() {
		x += stepSize;
		
		if(x > 2*Mathf.PI) {
			x = 0;
		}
		
		return (maxMult - minMult) * Mathf.Sin(x) + (1 - (maxMult - minMult));	
	}
	
	public bool IsActive() {
		// Unity's == reports a destroyed object as null, so this turns false once the object has
		// been destroyed.
		if(this == null) { return false; }
		return true;
	}
}
