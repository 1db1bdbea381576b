/*
 * Drives background elements from the player's click rate. Start fetches the mode toggle, starts
 * the counter and runs Initialize. After that, Update polls the rate each frame and passes it to
 * the registered elements only when it has moved past significanceLimit. Elements join and leave
 * through the subscribe methods, and subclasses react to mode changes through OnModeSwitch.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BackgroundController_Generic : MonoBehaviour {
	
    public ClickRateCounter crCount;
    public List<IBackgroundElement> modifyableElements;

    public SuperModeToggle smt;

    public float significanceLimit=0.1f;

    protected float lastFixedCPS = 0.0f;

    public void SubscribeForUpdates(IBackgroundElement ibe) {
        if (modifyableElements == null) {
            modifyableElements =new List<IBackgroundElement>();
        }
        modifyableElements.Add(ibe);
    }

    public void UnsubscribeForUpdates(IBackgroundElement ibe) {
        if (modifyableElements != null) {
            modifyableElements.Remove(ibe);
        }
    }

    void Start() {
        smt=ScriptPool.GetInstance().superModeToggle;
        crCount.StartCounting();
        Initialize();
    }
	
    // Update is called once per frame
    void Update () {
        float cps = crCount.ClickRate;
        // Example with a limit of 0.1 and a last rate of 2.0: a rate of 2.05 is ignored, while
        // 2.15 updates the elements and becomes the new reference.
        if (Mathf.Abs(lastFixedCPS - cps) > significanceLimit) {
            UpdateBackgroundElements(cps);
            lastFixedCPS = cps;
        }
    }

    protected virtual void UpdateBackgroundElements(float clickRate) {
        if (modifyableElements == null) return;
        // Inactive elements are dropped for good before notifying, so they must subscribe again to
        // receive later rates.
        modifyableElements.RemoveAll(x => !x.IsActive());
        foreach (IBackgroundElement ibe in modifyableElements) {
            ibe.AffectByClickRate(clickRate);
        }
    }


    protected virtual void Initialize() {
        UpdateBackgroundElements(0.0f);
        smt.GameModeChanged += OnModeSwitch;
        // Applies the current mode at once rather than waiting for the next change event.
        OnModeSwitch(smt.IsSuperModeActive);
    }

    protected abstract void OnModeSwitch(bool isSpecial);

}
