/*
 * Opens the free booster window when its button is pressed, but only while no menu bar button is
 * active and it has not been forced off. It counts menu activation and deactivation events from
 * MenuBarButtonMediator, and it disables itself through Deactivator while the window is open and
 * re-enables itself when the window closes.
 */
using System;
using UnityEngine;

public class FreeCyberelClickListener : MonoBehaviour, IDeactivatable {

	public GUIAssetLoader assetLoader;
	public TemporaryCyberelBoosterController controller;
	
	private bool forcedOff = false;
	/// <summary>
	/// Net count of menu activations still open; a nonzero count blocks presses.
	/// </summary>
	private int activeMenuMessages;

	// Use this for initialization
	void Awake () {
		Singleton<MenuBarButtonMediator>.Instance.SubscribeForAllButtonsActiveEvent(OnMenuActivation);
		Singleton<MenuBarButtonMediator>.Instance.SubscribeForAllButtonsInactiveEvent(OnMenuDeactivation);
		
		Singleton<Deactivator>.Instance.SignUp(this);
	}

	public void OnPress(bool isPressed) {
		if(activeMenuMessages != 0 || forcedOff) {
			return;
		}

		if(isPressed == true) {
			if(Singleton<MenuBarButtonMediator>.Instance.NoMenuButtonActive()) {
				// Registers as disabled before opening the window; OnWindowClosed sends the
				// matching enable request.
				Singleton<Deactivator>.Instance.ProcessDisableRequest(this);
				HandleClick();
			}
		}
	}
	
	/// <summary>
	/// Unlike OnPress, this checks only NoMenuButtonActive, not the counter or the forced-off flag.
	/// </summary>
	public void Click() {
		if(Singleton<MenuBarButtonMediator>.Instance.NoMenuButtonActive()) {
			Singleton<Deactivator>.Instance.ProcessDisableRequest(this);
			HandleClick();
		}
	}
	
	void OnMenuActivation(MenuBarButton sender, EventArgs e) {
		activeMenuMessages++;
	}
	
	void OnMenuDeactivation(MenuBarButton sender, EventArgs e) {
		activeMenuMessages--;
		// Clamped so that extra deactivation events cannot push the count below zero and block
		// future presses.
		if(activeMenuMessages < 0) {
			activeMenuMessages = 0;
		}
	}
	
	public void ForceOff() {
		this.forcedOff = true;
	}
	
	public void ForceOn() {
		this.forcedOff = false;
	}

	private void HandleClick() {
		controller.OpenWindow();
	}

	public void OnWindowClosed() {
		Singleton<Deactivator>.Instance.ProcessEnableRequest(this);
	}

	public void OnCloseAnimationFinished() {
		// Destroys the button only after its closing animation has finished.
		assetLoader.DestroyCyberelAdButton();
	}
}
