/*
 * Forwards press events from a child collider to a click listener, by default the one on its
 * parent.
 */
using UnityEngine;

public class SubCollider : MonoBehaviour {

	public ClickListener_UIElement parentElement;


	void Start () {
		if(parentElement == null)
		{
			parentElement = transform.parent.GetComponent<ClickListener_UIElement>();
		}
	}
	
	
	void Update () {
	
	}
	
	void OnPress (bool isPressed) {
		if(parentElement == null)
		{ return;}
		
		parentElement.RemotePress(isPressed);
	}
	
}
