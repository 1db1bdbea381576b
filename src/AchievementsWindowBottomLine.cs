/*
 * Shows a bottom line under a scroll view only when the hidden scrollbar reaches its end.
 */
using UnityEngine;

public class AchievementsWindowBottomLine : MonoBehaviour {

	public GameObject line;
	public UIScrollBar invisibleSb;
	public UIScrollView usw;
	
	void Awake () {
	}
		

	// Use this for initialization
	void Start () {
		if(line==null)
			line = gameObject;
	}
	
	/// <summary>
	/// Hides the line and centres the view, with drag amounts of 0.5 on both axes.
	/// </summary>
	public void PositionAchievements() {
		line.SetActive(false);
		
		usw.SetDragAmount(0.5f, 0.5f, true);
		usw.UpdateScrollbars();
	}
	
	/// <summary>
	/// Activates the view and scrollbar before recalculating, then resets the clip offset and drag
	/// to the start.
	/// </summary>
	public void UpdateScrollBars() {
		usw.gameObject.SetActive(true);
		invisibleSb.gameObject.SetActive(true);
		
		usw.UpdateScrollbars();

		usw.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2(0,0);
		usw.SetDragAmount(0,0,true);
	}
	
	public void OnScrollValueChanged() {
		
		// The line is shown only at a value of 1 or more. It is toggled only when its state
		// actually changes.
		if(invisibleSb.value>=1f) {
			if(!line.activeSelf)
				line.SetActive(true);
		}
		else {
			if(line.activeSelf)
				line.SetActive(false);
		}
	}

}
