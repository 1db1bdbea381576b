/*
 * A window base whose close button is pointed at the menu-bar button that controls the window.
 */
using UnityEngine;

public abstract class WindowManager : MonoBehaviour
{
	public CloseWindowButton closeButton;
	
	void Start()
	{
	}
	
	void Update ()
	{
	}
	
	public void SetControllingButton(MenuBarButton controller)
	{
		closeButton.target = controller;
	}
}
