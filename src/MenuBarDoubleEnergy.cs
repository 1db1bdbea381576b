/*
 * Menu bar button that slides the double-energy popup in and out. GetWindow loads the popup once,
 * caches its position tween and controller, hooks the tween's finish callback, and passes
 * dblController to the controller and its watch-ad button. Activation shows the window, points its
 * close button at this button and plays the slide forward. Deactivation plays the slide back when
 * slideBackOnDeactivation was set by a click on the open window; otherwise it snaps the window
 * shut at once. The flag is cleared after every deactivation.
 */
using System;
using UnityEngine;

public class MenuBarDoubleEnergy : MenuBarButton
{
    public GUIAssetLoader assetLoader;

    public DoubleEnergyController dblController;

    private GameObject poppedUpWindow;
    private x2windowController windowController;

    private UITweener windowTweener;

    private bool slideBackOnDeactivation = false;

    protected override void Awake()
    {
        base.Awake();
    }

    public bool SlideBackOnDeactivation
    {
        get
        {
            return slideBackOnDeactivation;
        }
        set
        {
            slideBackOnDeactivation = value;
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
        GetWindow();
        // A click on an already open window asks the next deactivation to slide out instead of
        // vanishing.
        if (poppedUpWindow.activeInHierarchy) { slideBackOnDeactivation = true; }
    }

    protected override void OnActivation(MenuBarButton sender, EventArgs e)
    {
        GetWindow();

        if (poppedUpWindow != null)
        {
            poppedUpWindow.SetActive(true);
            windowController.closeWindowButton.target = this;
            windowController.Activate();
            windowTweener.PlayForward();
        }
    }

    protected override void OnDeactivation(MenuBarButton sender, EventArgs e)
    {
        GetWindow();

        if (poppedUpWindow != null)
        {
            if (slideBackOnDeactivation)
            {
                windowTweener.PlayReverse();
            }
            else
            {
                windowTweener.ResetToBeginning();
                poppedUpWindow.SetActive(false);
            }
        }
        slideBackOnDeactivation = false;
    }

    public void TurnOffTheWindowWhenDeactivating()
    {
        GetWindow();
        // Runs at the end of each slide, but only the reverse slide ends with the window turned
        // off, so a forward slide leaves it shown.
        if(windowTweener.direction == AnimationOrTween.Direction.Reverse) { poppedUpWindow.SetActive(false); }
    }

    public override void WarmUp() 
    {
        // A window not yet loaded is skipped, so warm-up does not force a load.
        if (poppedUpWindow == null) { return; }

        poppedUpWindow.SetActive(true);
        poppedUpWindow.SetActive(false);
    }

    protected override void AttemptToDestroy()
    {
        assetLoader.DestroyAchievementsWindow();
        wasOpened = false;
    }

    private void GetWindow()
    {
        if(poppedUpWindow == null) 
        { 
            poppedUpWindow = assetLoader.LoadX2Popup();
            windowTweener = poppedUpWindow.GetComponent<TweenPosition>();
            // The popup is loaded at runtime, so its slide reports back here from code, not the inspector.
            windowTweener.onFinished.Add(new EventDelegate(TurnOffTheWindowWhenDeactivating));
            windowController = poppedUpWindow.GetComponent<x2windowController>(); 
            
            windowController.watchAdButton.controller = dblController;
            windowController.dblController = dblController;
        }
    }
}
