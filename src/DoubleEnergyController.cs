/*
 * Tracks a daily allowance of stacks for a double-energy enhancement and drives its button sprite.
 * Awake restores the stack count from PlayerData or refills it, depending on the stored date.
 * Start waits for the EnhancementSwitch to initialize, then subscribes to its end event and
 * mirrors its active state. ActivateEnh spends one stack and saves it.
 */
using UnityEngine;
using System;
using System.Collections;


public class DoubleEnergyController : MonoBehaviour {

	public GameObject Button;
	public int maxStacks = 8;
	private float checkAdEverySeconds = 5.0f;
	private int initLimit = 20;
	private bool enhActive = false;

	public bool IsEnhActive {
		get {
			return enhActive;
		}
		private set {}
	}

	public EnhancementSwitch enhSwitch;
	private int availableStacks;
	public int AvailableStacks {
		get {
			return availableStacks;
		}
	}
	private DateTime lastDate;

	private string activeSprite = "x2energy_active";
	private string inactiveSprite = "x2energy_inactive";

	private void Awake() {
		CheckReset();
	}

    private IEnumerator Start() {
		int cnt = 0;
		// Polls every 0.1 seconds; with initLimit 20 the coroutine throws on the 21st check, about
		// two seconds after Start.
		while (!enhSwitch.IsInited()) {
			if (++cnt > initLimit)
				throw new Exception("Can't initiate effect");

			yield return new WaitForSeconds(0.1f);
		}

		enhSwitch.SubscribeToEnhEnd(OnEffectEnd);
		enhActive = enhSwitch.controlledEnhancement.IsActive();

		if (enhActive) {
			ChangeButtonState (true);
		}
    }

	public void ActivateEnh() {
		enhSwitch.Activate();
        enhActive = true;
        ChangeButtonState(true);
        Singleton<EnhancementManager>.Instance.SaveCurrentDurations();
		// The pre-decrement saves the reduced count, so 8 stacks become 7 both in memory and in
		// storage.
		Singleton<PlayerData>.Instance.SaveAvailableDoubleEnergyStacks (--availableStacks, true);
	}

    private void OnEffectEnd(string name) {
		enhActive = false;
		ChangeButtonState(false);
	}

	private void ChangeButtonState(bool enable){
		Button.GetComponent<UISprite>().spriteName = enable ? activeSprite : inactiveSprite;
		Button.GetComponent<UIButton>().normalSprite = enable ? activeSprite : inactiveSprite;
	}

	private void CheckReset() {
        lastDate = DateTime.Parse(Singleton<PlayerData>.Instance.LoadLastDoubleEnergyCheckDate(true));

        // A stored date strictly earlier than today refills to maxStacks; otherwise the saved
        // count is kept, with a negative value treated as maxStacks.
        if (DateTime.Compare(DateTime.Today.Date, lastDate.Date) > 0) {
            availableStacks = maxStacks;
            Singleton<PlayerData>.Instance.SaveAvailableDoubleEnergyStacks (availableStacks, true);
            lastDate = DateTime.Today;
		} else {
			availableStacks = Singleton<PlayerData>.Instance.LoadAvailableDoubleEnergyStacks();
			availableStacks = availableStacks < 0 ? maxStacks : availableStacks;
		}
	}

}
