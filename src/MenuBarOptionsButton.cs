/*
 * Menu bar button for the options window. GetOptionsWindow loads the window into OptionsWindow
 * when it is missing. Activation shows it with destruction canceled, deactivation hides it and
 * schedules destruction, and AttemptToDestroy unloads it through the asset loader.
 */
using System;
using UnityEngine;

public class MenuBarOptionsButton : MenuBarButton
{
    public GUIAssetLoader assetLoader;

    protected GameObject OptionsWindow;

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
        GetOptionsWindow();

        if (OptionsWindow != null)
        {
            CancelDestruction();
            OptionsWindow.SetActive(true);
        }
    }

    protected override void OnDeactivation(MenuBarButton sender, EventArgs e)
    {
        GetOptionsWindow();

        if (OptionsWindow != null)
        {
            InitiateDestruction();
            OptionsWindow.SetActive(false);
        }
    }

    protected override void AttemptToDestroy()
    {
        assetLoader.DestroyOptionsWindow();
        wasOpened = false;
    }

    public override void WarmUp()
    {
        // WarmUp reads the field directly, so a window that has not been loaded is skipped.
        if (OptionsWindow != null)
        {
            OptionsWindow.SetActive(true);
            OptionsWindow.SetActive(false);
        }
    }

    private void GetOptionsWindow()
    {
        if(OptionsWindow == null) { OptionsWindow = assetLoader.LoadOptionsWindow(); }
    }
}
