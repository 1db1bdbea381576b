/*
 * A pipe-style clickable that steps foodState through its animation states. While the state is
 * non-zero, it schedules a ClickAction after autoReturnDelay that advances it again.
 */
using UnityEngine;

public class ClickListener_Food : ClickListener_Pipe {

    protected int foodState;
    protected int activeStateCount;

    public float autoReturnDelay = 10.0f;

    protected override void OnClick() {
        base.OnClick();

        // A click while idle cancels any pending automatic step, so the countdown restarts from
        // this click.
        if (IsInvoking("ClickAction") && !InMotion) {
            CancelInvoke("ClickAction");
        }

        if (!InMotion && foodState != 0) {
            Invoke("ClickAction", autoReturnDelay);
        }
    }

    protected override void ClickAction() {
        base.ClickAction();
        // With two secondary states, activeStateCount is 3, so the state runs 0, 1, 2, 0.
        foodState = (foodState + 1) % activeStateCount;
    }

    protected override void Start() {
        base.Start();
        if (secondaryActiveStateNames == null) {
            activeStateCount = 1;
            return;
        }
        activeStateCount = 1 + secondaryActiveStateNames.Length;
    }

}
