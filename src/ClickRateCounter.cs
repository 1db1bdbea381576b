/*
 * Measures the hamster click rate over a sliding window. Each click increments a counter and
 * schedules a decrement interval seconds later, so the counter holds the clicks of the last
 * interval. ClickRate divides that count by interval while counting, and otherwise returns the
 * rate captured at StopCounting. Optionally, the window restarts on every SuperModeToggle game
 * mode change.
 */
using UnityEngine;

public class ClickRateCounter : MonoBehaviour {

    private ClickListener clickListener;

    public float interval = 10.0f;
    public bool resetOnSpecialMode = true;

    private float cps;
    public SuperModeToggle smt;

    private bool isCounting;
    private bool isInited;
    public float ClickRate{
        get {
            // While counting, 25 clicks within a 10-second interval give 2.5.
            return (isCounting) ? clicksOverInterval / interval : lastKnownRate;
        }
        private set {
            lastKnownRate = value;
        }
    }

    private int clicksOverInterval;
    public int ClickCount{
        get {
            return clicksOverInterval;
        }
        private set {
            clicksOverInterval = value;
        }
    }

    private float lastKnownRate;

    void Start() {
        Initialize();
    }

    /// <summary>
    /// Guarded lazy setup, so that StartCounting works even if it is called before Start.
    /// </summary>
    private void Initialize() {
        if (!isInited) {
            smt = ScriptPool.GetInstance().superModeToggle;
            clickListener = GameObject.FindGameObjectWithTag("HamsterCL").GetComponent<ClickListener>();
            clicksOverInterval = 0;
            if (smt != null && resetOnSpecialMode) {
                smt.GameModeChanged += OnGameModeChanged;
            } 
            isInited = true;
        }
    }

    public void StartCounting() {
        Initialize();
        if (!isCounting) {
            clickListener.OnHamsterClickEvent += OnClick;
            clicksOverInterval = 0;
            isCounting = true;
        }
    }

    public void Reset() {
        if (resetOnSpecialMode) {
            StopCounting();
            StartCounting();
        }
    }

    public void StopCounting() {
        if (isCounting) {
            lastKnownRate = ClickRate;
            clickListener.OnHamsterClickEvent -= OnClick;
            // Pending expiries must be cancelled because the count is zeroed; otherwise they would
            // later push it negative.
            CancelInvoke("ClickExpired");
            clicksOverInterval = 0;
            isCounting = false;
        }
    }

    void OnClick() {
        clicksOverInterval++;
        // Each click queues its own decrement; pending Invokes stack, one per click.
        Invoke("ClickExpired", interval);
    }

    void ClickExpired() {
        clicksOverInterval--;
    }

    void OnGameModeChanged(bool isSpecial) {
        Reset();
    }

    void OnDestroy() {
        CancelInvoke("ClickExpired");
        clickListener.OnHamsterClickEvent -= OnClick;
        if (smt != null) {
            smt.GameModeChanged -= OnGameModeChanged;
        }
    }

    /// <summary>
    /// Maps a rate so that min gives 0 and max gives 1. With min 1, max 5 and rate 2.5 the result
    /// is (-2 + 5) / 4 = 0.75. It is not clamped, so rates above max exceed 1 and rates below min
    /// go negative. A rate of 0 or equal bounds return 0.
    /// </summary>
    public static float ClickRateToFactor(float clickRate, float min, float max) {
        if (clickRate == 0.0f || max == min) { return 0.0f; }
        return (-max * min / clickRate + max) / (max - min);
    }
}
