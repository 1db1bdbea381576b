using UnityEngine;

// This script will handle the floating motion of eggs
public class FlyingBubble : MonoBehaviour {

	public Vector3[] trajectory;
	public float duration;

	// Use this for initialization
	void Start () {
		
	}

	void OnDestinationReached()
	{
		Destroy(gameObject);
	}

	public void Fly(){
		// An empty trajectory means no flight, and the object is not destroyed.
		if(trajectory.Length > 0) {
			// The first waypoint is replaced so the path starts where the object currently is.
			trajectory[0] = this.transform.position;

			// Linear motion over duration seconds; the object destroys itself on arrival.
			iTween.MoveTo(this.gameObject, iTween.Hash(
				"path", trajectory, 
				"time", duration, 
				"oncomplete", "OnDestinationReached",
				"easetype", "linear"
		       )
			);
		}
	}	
}
