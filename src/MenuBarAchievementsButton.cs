/*
 * Opens and closes the achievements window from the menu bar. The AchievementsWindow property
 * loads the window on first access. Activation shows it and cancels any pending destruction, while
 * deactivation hides it and schedules destruction. AttemptToDestroy then unloads it through the
 * asset loader and clears wasOpened, so the next activation runs the manager's ActivateUI again.
 */
using System;
using UnityEngine;

public class MenuBarAchievementsButton : MenuBarButton
{
    public GUIAssetLoader assetLoader;

    private GameObject achievementsWindowInner;

    protected GameObject AchievementsWindow
    {
        get
        {
            if(achievementsWindowInner == null)
            {
                achievementsWindowInner = assetLoader.LoadAchievementsWindow();
            }
            return achievementsWindowInner;
        }
        set
        {
            achievementsWindowInner = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        if (menuManagerObject != null)
        {
            manager = menuManagerObject.GetComponent<AchievementManager>();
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

        // Reading the property loads the window if needed, so this check fails only when the
        // loader returns null.
        if (AchievementsWindow != null)
        {
            CancelDestruction();
            AchievementsWindow.SetActive(true);
        }
    }

    protected override void OnDeactivation(MenuBarButton sender, EventArgs e)
    {
        if (AchievementsWindow != null)
        {
            InitiateDestruction();
            AchievementsWindow.SetActive(false);
        }
    }

    protected override void AttemptToDestroy()
    {
        assetLoader.DestroyAchievementsWindow();
        wasOpened = false;
    }

    public override void WarmUp()
    {
        // Only an already loaded window is toggled, so warm-up never triggers a load.
        if (achievementsWindowInner != null)
        {
            achievementsWindowInner.SetActive(true);
            achievementsWindowInner.SetActive(false);
        }
    }
}
