using System;
using UnityEngine;

/// <summary>
/// The menu bar's shop button: it opens the upgrades window, whose tabs have the item and building
/// managers fill their grids.
/// </summary>
public class MenuBarUpgradesButton : MenuBarButton
{
    public GUIAssetLoader assetLoader;

    protected GameObject upgradesWindowInner;

    /// <summary>
    /// Loads the upgrades window on first access and again after AttemptToDestroy.
    /// </summary>
    protected GameObject upgradesWindow
    {
        get
        {
            if (upgradesWindowInner == null)
            {
                upgradesWindowInner = assetLoader.LoadUpgradesWindow();
            }
            return upgradesWindowInner;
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
        CancelDestruction();
        upgradesWindow.SetActive(true);
    }

    protected override void OnDeactivation(MenuBarButton sender, EventArgs e)
    {
        InitiateDestruction();
        upgradesWindow.SetActive(false);
    }

    protected override void AttemptToDestroy()
    {
        assetLoader.DestroyUpgradesWindow();
        ItemManager.Instance.ClearGridList();
        BuildingManager.Instance.ClearGridList();
        wasOpened = false;
    }

    public override void WarmUp()
    {
        if (upgradesWindowInner != null)
        {
            upgradesWindowInner.SetActive(true);
            upgradesWindowInner.SetActive(false);
        }
    }
}
