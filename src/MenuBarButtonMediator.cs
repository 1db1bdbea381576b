/*
 * Acts as the hub for menu bar buttons: buttons register here, get warmed up, and can be notified,
 * disabled or subscribed to in bulk. It counts open windows from AnnounceStateChange calls and
 * broadcasts the new count through OnActiveWindowsStateChanged. As a closeable registered with
 * PreGameController, ForceClose turns every button off when any window is open.
 */
using System;
using System.Collections.Generic;

public class MenuBarButtonMediator : Singleton<MenuBarButtonMediator>, ICloseable, IMenuBarButtonMediator, IStateful
{
    public event Action<int> OnActiveWindowsStateChanged;

    /// <summary>
    /// Each announcement adds or removes one with no lower bound, so calls must come in balanced
    /// pairs for NoMenuButtonActive to hold.
    /// </summary>
    private int activeWindows = 0;

    private List<IMenuBarListener> observers;

    private List<MenuBarButton> buttons;

    private void Start()
    {
        PreGameController.Instance.AddCloseable(this);
    }

    public void AnnounceStateChange(bool turnedActive)
    {
        if (turnedActive)
        {
            activeWindows += 1;
        }
        else
        {
            activeWindows -= 1;
        }

        FireActiveWindowsStateChangedEvent(activeWindows);
    }

    public bool NoMenuButtonActive()
    {
        return activeWindows == 0;
    }

    /// <summary>
    /// DisableAll and NotifyOthers need at least one Register call, since the list is created only
    /// there.
    /// </summary>
    public void DisableAll()
    {
        foreach (MenuBarButton but in buttons)
        {
            but.ToggleActive(false);
        }
    }

    public void NotifyOthers(MenuBarButton menBar, MenuBarButton.NotificationFormat notifyMethod)
    {
        foreach (MenuBarButton but in buttons)
        {
            if (but != menBar)
            {
                notifyMethod(but);
            }
            else
            {
                continue;
            }
        }

    }

    public void SubscribeForAllButtonsActiveEvent(MenuBarButton.ToggleActiveEventHandler handler)
    {
        // Handlers are added only to buttons registered so far; buttons registered later don't get
        // them.
        if (buttons == null) { return; }

        foreach (MenuBarButton but in buttons)
        {
            but.ToggleActiveEvent += handler;
        }
    }

    public void SubscribeForAllButtonsInactiveEvent(MenuBarButton.ToggleInactiveEventHandler handler)
    {
        if (buttons == null) { return; }

        foreach (MenuBarButton but in buttons)
        {
            but.ToggleInactiveEvent += handler;
        }
    }

    public void Register(MenuBarButton button)
    {
        if (buttons == null) { buttons = new List<MenuBarButton>(); }

        buttons.Add(button);
        button.WarmUp();
    }

    public void AddObserver(IMenuBarListener obs)
    {
        if (observers == null)
        {
            observers = new List<IMenuBarListener>();
        }

        observers.Add(obs);
    }

   /// <summary>
   /// Needs a prior AddObserver call, since observers is created only there.
   /// </summary>
   public void NotifyObserversOfCreation(MenuBarButton newButton)
    {
        foreach (IMenuBarListener obs in observers)
        {
            obs.NotifyOfCreation(newButton);
        }
    }

    public bool ForceClose()
    {
        // For example, with 2 windows open, every button is toggled off and true reports the close
        // as handled; with 0 open, it returns false.
        if (!NoMenuButtonActive())
        {
            DisableAll();
            return true;
        }
        return false;
    }

    public bool IsActive()
    {
        return true;
    }

    private void FireActiveWindowsStateChangedEvent(int st)
    {
        if (OnActiveWindowsStateChanged != null)
        {
            OnActiveWindowsStateChanged(st);
        }
    }
}
