/*
 * Shows the remaining time of dblController's enhancement as an HH:MM:SS countdown, and whether it
 * can still be extended by watching an ad. RefreshDuration records the duration and the Time.time
 * at which it was read. Update subtracts the time elapsed since then and redraws only when the
 * shown value should change. AdCompleted rereads the duration and refreshes the stack text and the
 * button.
 */
using UnityEngine;
using System;

public class x2windowController : MonoBehaviour {

    public UILabel timer;
    public ShowAdForEnergyBoost watchAdButton;
    public UILabel remainingStacksLabel;
    public CloseWindowButtonTC closeWindowButton;
    public DoubleEnergyController dblController;

    private bool updateTimer = false;

    private float enhDuration;

    private float durationInitTime;

    /// <summary>
    /// Last value drawn; float.MaxValue makes the first Update draw.
    /// </summary>
    private float lastTick = float.MaxValue;

	// Use this for initialization
	void Start () {
        RefreshDuration();
        if (enhDuration > 0) {
            updateTimer = true;
        }
        Activate();
    }

    public void Activate() {
        RefreshWindow();
    }

    void RefreshWindow() {
        // The countdown runs only while the effect is active, overriding what Start set.
        if (dblController.IsEnhActive) {
            updateTimer = true;
        } else {
            updateTimer = false;
        }
        if (dblController.AvailableStacks > 0) {
            remainingStacksLabel.text = "You can extend this bonus " + dblController.AvailableStacks + " more times today";
            watchAdButton.gameObject.GetComponentInChildren<UILabel>().text = "WATCH VIDEO";
            watchAdButton.gameObject.GetComponentInChildren<UILabel>().transform.GetChild(0).GetComponent<UILabel>().text = "WATCH VIDEO";
            watchAdButton.ChangeButtonState(true);
        }
        else {
            remainingStacksLabel.text = "You can't extend this bonus anymore today, come back tomorrow";
            watchAdButton.gameObject.GetComponentInChildren<UILabel>().text = "CLOSE";
            watchAdButton.gameObject.GetComponentInChildren<UILabel>().transform.GetChild(0).GetComponent<UILabel>().text = "CLOSE";
            watchAdButton.ChangeButtonState(false);
        }
    }

    void Update() {
        if (updateTimer) {
            float timeLeft = enhDuration - (Time.time - durationInitTime);
            // Redraws once the remaining time falls more than a second below the last drawn value;
            // for example, lastTick 10 and timeLeft 8.9 draws 9.
            if (lastTick - timeLeft > 1) {
                UpdateTimer((float)Math.Round(timeLeft));
            }
        }
    }

    private void UpdateTimer(float time) {
        // Stored before clamping, so a negative value keeps redrawing each second while showing
        // zero.
        lastTick = time;
        
        // Time past the end of the effect shows as 00:00:00.
        if (time < 0) {
            time = 0;
        }
        TimeSpan t = TimeSpan.FromSeconds(time);
        timer.text = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
    }

    public void RefreshDuration() {
        enhDuration = Singleton<EnhancementManager>.Instance.GetDurationOfEnhancement(dblController.enhSwitch.controlledEnhancement);
        durationInitTime = Time.time;
        // Resetting lastTick makes the next Update draw the new duration at once.
        lastTick = float.MaxValue;
    }

    public void AdCompleted() {
        RefreshDuration();
        RefreshWindow();
    }
}
