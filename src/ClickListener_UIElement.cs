/*
 * Base for clickable UI pieces that ignore presses while any menu bar button is active. It counts
 * active menus through events from the mediator and from each newly created button, and seeds that
 * count in Start from the tagged ClickListener. A press reaches the subclass's OnClick only when
 * the count is zero. It also snapshots and restores its own local transform.
 */
using System;
using UnityEngine;


public abstract class ClickListener_UIElement : MonoBehaviour, IMenuBarListener {

	int activeMenuMessages = 0;

	protected TransformState baseTransformState;

    public SuperModeToggle modeSwitcher;
    public AudioClip clickSound;

	void Awake()
	{
		MenuBarButtonMediator.Instance.AddObserver (this);
		MenuBarButtonMediator.Instance.SubscribeForAllButtonsActiveEvent(new MenuBarButton.ToggleActiveEventHandler(OnMenuActivation));
		MenuBarButtonMediator.Instance.SubscribeForAllButtonsInactiveEvent(new MenuBarButton.ToggleInactiveEventHandler(OnMenuDeactivation));

	}

	protected virtual void Start()
	{
		SaveTransformState ();
		// Copies the tagged listener's count, so an element created while a menu is open starts
		// out blocked.
		activeMenuMessages = GameObject.FindGameObjectWithTag ("HamsterCL").GetComponent<ClickListener> ().GetAMMValue ();
	}

	void Update()
	{
	}

	void OnPress (bool isPressed) {
		if(activeMenuMessages!=0) {
			return;
		}
		// Only the press-down message triggers a click; the release is ignored.
		if(isPressed) {
			OnClick();
		}
	}

	public void RemotePress (bool isPressed) {
		OnPress (isPressed);
	}

	void OnMenuActivation(MenuBarButton sender, EventArgs e)
	{
		activeMenuMessages++;
	}

	void OnMenuDeactivation(MenuBarButton sender, EventArgs e)
	{
		activeMenuMessages--;
		// Clamped so an unmatched deactivation cannot make the count read zero while a menu is
		// still open.
		if(activeMenuMessages<0) {
			activeMenuMessages=0;
		}
	}

	protected abstract void OnClick();

	public void NotifyOfCreation(MenuBarButton newButton)
	{
		newButton.ToggleActiveEvent += new MenuBarButton.ToggleActiveEventHandler(OnMenuActivation);
		newButton.ToggleInactiveEvent += new MenuBarButton.ToggleInactiveEventHandler (OnMenuDeactivation);
	}

	public void SaveTransformState() {
		baseTransformState = new TransformState (transform);
	}

	public void RevertToSavedState() {
		// Does nothing until SaveTransformState has run in Start.
		if (baseTransformState == null) {
			return;
		}
		transform.localScale=baseTransformState.localScale;
		transform.localPosition=baseTransformState.localPosition;
		transform.localRotation=baseTransformState.localRotation;
	}

    protected virtual void OnGameModeSwitched(bool isModeSpecial) {
    }

}
