/*
 * An abstract menu-bar toggle button. It registers with MenuBarButtonMediator on Awake, then on
 * Start takes its pressed state from its background and signs up with the Deactivator. A click
 * toggles the button, and only when it ends up pressed does the mediator get Notify to switch the
 * other buttons off. Activation events and mediator announcements fire only on a real state
 * change. On low-memory devices, AttemptToDestroy can be scheduled five seconds ahead and
 * cancelled.
 */
using UnityEngine;
using System;

public abstract class MenuBarButton : MonoBehaviour, IDeactivatable
{
	public delegate void NotificationFormat(MenuBarButton reciever);

	public delegate void ToggleActiveEventHandler(MenuBarButton sender, EventArgs e);
	public delegate void ToggleInactiveEventHandler(MenuBarButton sender, EventArgs e);
	
	/// <summary>
	/// Set to true on the first activation; nothing here resets it.
	/// </summary>
	protected bool wasOpened;
	protected IMenuManager manager;
	protected bool isPressed;

	public event ToggleActiveEventHandler ToggleActiveEvent;
	public event ToggleInactiveEventHandler ToggleInactiveEvent;

	protected static readonly string destroy_method_name = "AttemptToDestroy";
	protected static readonly float destroy_delay = 5f;
	
	public GameObject menuManagerObject;
	public GameObject buttonClickedBackground;
	
	public string name;
	
	public bool IsPressed
	{
		get
		{
			return isPressed;
		}
		
		protected set
		{
			isPressed = value;
		}
	}
	
	public AudioClip clickSound;

    /// <summary>
    /// While false, ToggleActive changes nothing and returns false, which blocks clicks and
    /// notifications from others.
    /// </summary>
    protected bool canFunction = true;
	
	protected abstract void OnNotifying(MenuBarButton reciever);
	protected abstract void AcceptNotification(MenuBarButton sender);
	protected abstract void OnThisButtonClicked();
	protected abstract void OnActivation(MenuBarButton sender, EventArgs e);
	protected abstract void OnDeactivation(MenuBarButton sender, EventArgs e);
	protected abstract void AttemptToDestroy();
	
	public abstract void WarmUp();

	public void DisableAll()
	{
		Singleton<MenuBarButtonMediator>.Instance.DisableAll();
	}

	public void NotifyOthers()
	{
		Singleton<MenuBarButtonMediator>.Instance.NotifyOthers(this, Notify);
	}
	
	protected virtual void Awake()
	{
		// Subclasses get their OnActivation and OnDeactivation hooks through these events, so the
		// hooks run only on real state changes.
		ToggleActiveEvent += OnActivation;
		ToggleInactiveEvent += OnDeactivation;
		
		Singleton<MenuBarButtonMediator>.Instance.Register(this);
	}
	
	void Start()
	{
		if(buttonClickedBackground == null)
		{
			// When no background is assigned, the first child is used, and its active state sets
			// the initial pressed value so logic matches visuals.
			buttonClickedBackground = transform.GetChild(0).gameObject;
		}
		
		isPressed = buttonClickedBackground.activeSelf;
		
		Singleton<MenuBarButtonMediator>.Instance.NotifyObserversOfCreation(this);
		Singleton<Deactivator>.Instance.SignUp(this);
	}
	
	protected void InitiateDestruction()
	{
		if(PreGameController.isLowMemoryDevice)
		{
			// Scheduled only on low-memory devices; CancelDestruction stops a pending call.
			Invoke(destroy_method_name, destroy_delay);
		}
	}
	
	protected void CancelDestruction()
	{
		if(PreGameController.isLowMemoryDevice && IsInvoking(destroy_method_name))
		{
			CancelInvoke(destroy_method_name);
		}
	}
	
	protected void Notify(MenuBarButton reciever)
	{
		// The sender's hook runs first, then the receiver is switched off, firing its
		// deactivation, and only then does it accept the notification.
		OnNotifying(reciever);
		reciever.ToggleActive(false);
		reciever.AcceptNotification(this);
	}
	
	public void HandleClick()
	{
		OnThisButtonClicked();
		// Others are notified only when this button ends up pressed. A button that is switched off
		// or unable to function notifies nobody, but the click sound still plays.
		if(ToggleActive())
		{
			NotifyOthers();
		}

		Singleton<SoundSetting>.Instance.PlaySound( this.clickSound );
	}

	protected bool ToggleActive()
	{
		return ToggleActive(!isPressed);
	}

	public bool ToggleActive(bool active)
	{
        if(!canFunction)
        {
            return false;
        }

		bool previousState = isPressed;
		isPressed = active;
		
		// The background is set on every call, even when the state is unchanged.
		buttonClickedBackground.SetActive(isPressed);
		
		FireActivationEvent(previousState, active);
		
		return isPressed;
	}

	void FireActivationEvent(bool previousState, bool nextState)
	{
		// For example, going from unpressed to pressed raises ToggleActiveEvent and announces
		// true. Setting the state it already has fires nothing.
		if(previousState != nextState)
		{
			if(nextState)
			{
				OnActivated(EventArgs.Empty);
				if(!wasOpened)
				{
					wasOpened = true;
				}
			}
			else
			{
				OnDeactivated(EventArgs.Empty);
			}
			
			Singleton<MenuBarButtonMediator>.Instance.AnnounceStateChange(nextState);
		}
	}
	
	protected void OnActivated (EventArgs e)
	{
		if(ToggleActiveEvent != null)
		{
			ToggleActiveEvent(this, e);
		}
	}
	
	protected void OnDeactivated (EventArgs e)
	{
		if(ToggleInactiveEvent != null)
		{
			ToggleInactiveEvent(this, e);
		}
	}

    public void ForceOff()
    {
        // The button is switched off before canFunction is cleared, since ToggleActive ignores
        // every request once canFunction is false.
        ToggleActive(false);
        canFunction = false;
    }

    public void ForceOn()
    {
        canFunction = true;
    }
}
