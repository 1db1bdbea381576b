/*
 * Schedules a suggest button that offers a free timed booster, and keeps the "cyberel" and
 * "borrowed_cyberel" purchases disabled while the booster effect runs. Once in-app setup finishes,
 * SetUpSuggestSpawn waits timeBetweenSuggests plus 70 seconds. It then spawns the button only when
 * neither product is owned, or waits again when "borrowed_cyberel" is owned. Closing the window
 * grows the saved interval and schedules another spawn. AwardCyberel starts the effect, and
 * RewardFinished, run when the effect ends, re-enables both purchases.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Offers a free timed booster through a suggest button and window, and keeps the "cyberel" and
/// "borrowed_cyberel" purchases disabled while the booster effect runs.
/// </summary>
public class TemporaryCyberelBoosterController : MonoBehaviour {

    public GUIAssetLoader assetLoader;
    public InAppManager iapManager;
    public BackgroundObjectSwitcher wheelSwitcher;
    public EnhancementSwitch enhSwitch;

    public float timeBetweenSuggests = 30f;
    /// <summary>
    /// Start polls every 0.1 seconds and throws on the 21st check, so enhSwitch gets about 2
    /// seconds to initialise.
    /// </summary>
    private int initLimit = 20;

    private FreeCyberelClickListener awButtonListener;
    private GameObject awAdSuggestWindow;
    private GameObject awAdButton;
    /// <summary>
    /// Set by IsCyberelActive; at most one of the two is true.
    /// </summary>
    private bool permCyberelActive;
    private bool tempAwActive;
    private bool suggestButtonActive;
    /// <summary>
    /// True while a SetUpSuggestSpawn wait is pending, so AwardCyberel and CloseWindow don't start
    /// a second one.
    /// </summary>
    private bool setupIsRunning;
    private bool windowIsOpen;

    private void Awake() {
        iapManager.SubscribeToInitEvent(OnIapSetup);
        // The saved interval replaces the inspector default of 30 seconds.
        timeBetweenSuggests = Singleton<PlayerData>.Instance.LoadFreeCyberelSuggestTimer();
        InAppGridItem.OnPurchase += IAPPurchased;
        enhSwitch.SubscribeToEnhEnd(RewardFinished);
    }

    private IEnumerator Start() {
        int cnt = 0;
        while (!enhSwitch.IsInited()) {
            if (++cnt > initLimit) {
                throw new System.Exception("Can't initiate effect");
            }
            yield return new WaitForSeconds(0.1f);
        }

        // An effect that is already running at startup keeps both purchases disabled until
        // RewardFinished.
        if (enhSwitch.controlledEnhancement.IsActive()) {
            iapManager.DisableInApp("cyberel");
            iapManager.DisableInApp("borrowed_cyberel");
        }
    }

    /// <summary>
    /// Does nothing while the window is open; otherwise the loader supplies the window, which gets
    /// this controller and slides in with its position tween.
    /// </summary>
    public void OpenWindow() {
        if (windowIsOpen) {
            return;
        }
        awAdSuggestWindow = assetLoader.LoadCyberelAdSuggestWindow();
        awAdSuggestWindow.SetActive(true);

        awAdSuggestWindow.GetComponent<CyberelAdSuggestWindow>().SetController(this);
        awAdSuggestWindow.GetComponent<TweenPosition>().PlayForward();

        windowIsOpen = true;
    }

    public void CloseWindow() {
        if (!windowIsOpen) {
            return;
        }

        awAdSuggestWindow.SetActive(false);
        // Relies on awButtonListener from SpawnButton, so a button must have been spawned first.
        awButtonListener.OnWindowClosed();

        awButtonListener.gameObject.GetComponent<TweenScale>().PlayForward();
        // Shrinks the button with its scale tween and disables its collider so it takes no further
        // clicks.
        awButtonListener.gameObject.GetComponent<BoxCollider>().enabled = false;

        //Increasing timer by 20 percent, clamping at fixed value.
        timeBetweenSuggests = Mathf.Clamp(timeBetweenSuggests * 1.2f, 30, 200);
        // Example: 30 becomes 36, then 43.2; 180 would become 216 and clamp to 200, and the next
        // spawn then waits 270 seconds.
        Singleton<PlayerData>.Instance.SaveFreeCyberelSuggestTimer(timeBetweenSuggests, true);

        if (!setupIsRunning) {
            StartCoroutine(SetUpSuggestSpawn(timeBetweenSuggests+70));
        }

        windowIsOpen = false;
    }

    /// <summary>
    /// Disables both purchases before starting the effect, saves the enhancement durations right
    /// after activation and switches wheelSwitcher to index 1.
    /// </summary>
    public void AwardCyberel() {
        iapManager.DisableInApp("cyberel");
        iapManager.DisableInApp("borrowed_cyberel");
        enhSwitch.Activate();
        Singleton<EnhancementManager>.Instance.SaveCurrentDurations();
        wheelSwitcher.Switch(1);
        // Skips a new spawn wait if one is already running.
        if (!setupIsRunning) {
            StartCoroutine(SetUpSuggestSpawn(timeBetweenSuggests + 70));
        }
    }

    /// <summary>
    /// Subscribed in Awake to the effect's end; restores both purchases and switches wheelSwitcher
    /// back to index 0.
    /// </summary>
    public void RewardFinished(string enhName) {
        iapManager.EnableInApp("cyberel");
        iapManager.EnableInApp("borrowed_cyberel");
        wheelSwitcher.Switch(0);
    }

    /// <summary>
    /// Hands the new button's listener this controller and the loader, and keeps the listener for
    /// CloseWindow.
    /// </summary>
    public void SpawnButton() {
        awAdButton = assetLoader.LoadCyberelAdButton();
        awButtonListener = awAdButton.GetComponent<FreeCyberelClickListener>();
        awButtonListener.controller = this;
        awButtonListener.assetLoader = assetLoader;
        suggestButtonActive = true;
    }

    private void DestroyButton() {
        awAdButton.SetActive(false);
        assetLoader.DestroyCyberelAdButton();
        suggestButtonActive = false;
    }

    /// <summary>
    /// Unsubscribes itself, so only the first init event starts the initial suggest wait.
    /// </summary>
    private void OnIapSetup() {
        iapManager.UnsubFromInitEvent(OnIapSetup);
        StartCoroutine(SetUpSuggestSpawn(timeBetweenSuggests+70));
    }

    /// <summary>
    /// The permanent product is checked first, so owning both reports permanent; true when either
    /// is owned.
    /// </summary>
    private bool IsCyberelActive() {
        permCyberelActive = false;
        tempAwActive = false;

        if (iapManager.IsIapPurchased("cyberel")) {
            permCyberelActive = true;
            tempAwActive = false;
            return true;
        } else if (iapManager.IsIapPurchased("borrowed_cyberel")) {
            tempAwActive = true;
            permCyberelActive = false;
            return true;
        }

        return false;
    }

    private IEnumerator SetUpSuggestSpawn(float time) {
        setupIsRunning = true;
        yield return new WaitForSeconds(time);
        // Cleared before the decision so a rescheduled wait can mark itself as running again.
        setupIsRunning = false;
        // With permanent ownership nothing is scheduled, so suggestions stop for good.
        if (!IsCyberelActive()) {
            SpawnButton();
        } else if (tempAwActive) {
            StartCoroutine(SetUpSuggestSpawn(timeBetweenSuggests + 70));
        }
    }

    /// <summary>
    /// For either booster product, closes the window and removes a shown button, then restarts the
    /// wait when "borrowed_cyberel" is owned; this path does not check setupIsRunning.
    /// </summary>
    private void IAPPurchased(bool free, InAppProduct iapProduct) {
        if (iapProduct.id == "cyberel"
         || iapProduct.id == "borrowed_cyberel") {
            if (suggestButtonActive) {
                CloseWindow();
                DestroyButton();
            }
            IsCyberelActive();
            if (tempAwActive) {
                StartCoroutine(SetUpSuggestSpawn(timeBetweenSuggests + 70));
            }
        }
    }
}
