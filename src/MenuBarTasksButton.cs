/*
 * Menu bar button for the tasks window, which the tasksWindow property loads through the asset
 * loader on first access. Activation runs the TaskUIController setup while wasOpened is false,
 * then shows the window with destruction canceled. Deactivation hides it and schedules
 * destruction, and AttemptToDestroy unloads it and clears wasOpened.
 */
using System;
using UnityEngine;

public class MenuBarTasksButton : MenuBarButton
{
    public GUIAssetLoader assetLoader;

    protected GameObject tasksWindowInner;

    protected GameObject tasksWindow
    {
        get
        {
            if (tasksWindowInner == null)
            {
                tasksWindowInner = assetLoader.LoadTasksWindow();
            }
            return tasksWindowInner;
        }
        set
        {
            tasksWindowInner = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        if (menuManagerObject != null)
        {
            // The manager is looked up only when menuManagerObject is set; otherwise OnActivation
            // skips the setup.
            manager = menuManagerObject.GetComponent<TaskUIController>();
        }
    }

    protected override void OnNotifying(MenuBarButton reciever)
    {
        
    }

    protected override void AcceptNotification(MenuBarButton sender)
    {

    }

    protected override void OnThisButtonClicked()
    {
        
    }

    protected override void OnActivation(MenuBarButton sender, EventArgs e)
    {
        if (!wasOpened)
        {
            if (manager != null)
            {
                manager.ActivateUI();
            }
        }

        if (tasksWindow != null)
        {
            CancelDestruction();
            tasksWindow.SetActive(true);
        }
    }

    protected override void OnDeactivation(MenuBarButton sender, EventArgs e)
    {
        if (tasksWindow != null)
        {
            InitiateDestruction();
            tasksWindow.SetActive(false);
        }
    }

    protected override void AttemptToDestroy()
    {
        assetLoader.DestroyTasksWindow();
        wasOpened = false;
    }

    public override void WarmUp()
    {
        // Only a loaded window is toggled, so warm-up never loads one.
        if (tasksWindowInner != null)
        {
            tasksWindowInner.SetActive(true);
            tasksWindowInner.SetActive(false);
        }
    }
}
