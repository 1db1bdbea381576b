using UnityEngine;

/// <summary>
/// Host for one cloned enhancement. It persists the active flag, permanence and remaining time
/// under enhancementName, and relays completion to subscribers.
/// </summary>
public class EnhancementSwitch : MonoBehaviour, IEnhancementHost { // Controls the Enhancements in game
	public string enhancementName;

	private event EnhComplete OnEnhancementEnd;
	public IEnhancement controlledEnhancement;
	private bool isInited = false;

	// Use this for initialization
	void Start () {
		Initialize();
	}

	public bool IsInited()
	{
		return isInited;
	}

	/// <summary>
	/// Repeat calls return early. Activate and Deactivate call it too, so they work even before
	/// Start has run.
	/// </summary>
	private void Initialize() {
		if(isInited == true) {
			return;
		}

		// A null name means the enhancement was assigned directly. Its own name is then used for
		// the save keys.
		if(enhancementName != null) {
			controlledEnhancement = EnhancementList.GetEnhancementByName(enhancementName, this);
			if(controlledEnhancement == null)
			{
				Debug.LogWarning("Failed to initialize enhancement: " + this.name + " does not exist!");
				// isInited stays false, so the next call retries the lookup.
				return; // There is some error, this event doesnt exist in the list
			}
		}
		else if(controlledEnhancement != null) {
			enhancementName = controlledEnhancement.GetName();
		}

		// The saved active flag decides whether the effect must be restored from storage.
		bool isActive = Singleton<PlayerData>.Instance.LoadEnhancementState(enhancementName);
		if(isActive) {
			// Need to get the Real Date
			if(controlledEnhancement.TimerTicksOffline()) {
				// Offline-ticking timers need the real elapsed time, which is fetched
				// asynchronously. isInited stays false until InitActive runs.
				StartCoroutine(Singleton<Timekeeper>.Instance.SetUpTimeSinceLastLogin(InitActive));
			} else {
				InitActive();
			}
		} 
		else {
			isInited = true;
		}
	}

	// The delegate is set up for use in the coroutine.  timeSinceEpoch is the time elapsed since the Unix Epoch!  This becomes important
	// for counting after the app shuts down because we can't keep values in memory.
	private void InitActive(double timeSinceEpoch = 0, double timeOfLastLogoff = 0, double timeSinceLastLogin = 0) {
		bool isPermanent = Singleton<PlayerData>.Instance.LoadEnhancementType(enhancementName);

		if(isPermanent) {
			controlledEnhancement.ApplyEffect();
		}
		else {
			// This is where we probably set up whether we need to expire the enhancement because
			// the app wasn't online as long as it should have been.
			// The timer will not tick when the game is offline, so we have to check to see whether it expired
			// when the app wasn't online.
			float duration = Singleton<PlayerData>.Instance.LoadEnhancementDuration(enhancementName);
			if(controlledEnhancement.TimerTicksOffline()) {
				// Offline time is subtracted. For example, 300 s saved with a logoff 120 s ago
				// leaves 180 s.
				duration -= (float)(timeSinceEpoch - timeOfLastLogoff);
			}

			if(duration > 0) {
				// if the adjusted duration is still good, let's go and finish it!
				controlledEnhancement.ApplyEffectFromTime(duration);
			} else {
				// if we're at 0 or below, we need to make sure we punch out this iteration of the enhancement
				Singleton<PlayerData>.Instance.SaveEnhancementState(false, enhancementName, true);
			}
		}
		// Set even when the saved timer had already run out, so the enhancement starts out
		// inactive.
		isInited = true;
	}

	public void Activate() {
		Initialize();
		if(controlledEnhancement == null) return;

		// A repeat activation while running goes through Increment rather than applying the bonus
		// a second time.
		if(controlledEnhancement.IsActive()) {
			controlledEnhancement.Increment();
		} else {
			controlledEnhancement.ApplyEffect();
		}
		
		SaveEnhancementState(true);
		
		// Remaining times are saved at once, so a new duration survives an unexpected shutdown.
		Singleton<EnhancementManager>.Instance.SaveCurrentDurations();
	}

	public void Deactivate() {
		Initialize();
		if(controlledEnhancement == null) return;

		controlledEnhancement.RemoveEffect();
		
		SaveEnhancementState(false);
	}

	private void SaveEnhancementState(bool active) {
		// Will do all the saves in one spot
		Singleton<PlayerData>.Instance.SaveEnhancementState(active, enhancementName, true);
		if(active) {
			// The type flag stores permanence: true for non-temporary enhancements.
			Singleton<PlayerData>.Instance.SaveEnhancementType(!controlledEnhancement.IsTemporary(), enhancementName, true);
		} else if(controlledEnhancement.IsTemporary()) {
			// A duration of -1 is stored for temporary enhancements once they are off.
			Singleton<PlayerData>.Instance.SaveEnhancementDuration(-1f, enhancementName, true);
		}
	}

	/// <summary>
	/// Reached through SaveCurrentDurations with the seconds still left.
	/// </summary>
	public void AcceptEnhancementIncompleteMessage(float timeRemainder) {
		Singleton<PlayerData>.Instance.SaveEnhancementDuration(timeRemainder, enhancementName, true);
		// no SaveEnhancementState here because the enhancement is still on
	}

	public void AcceptEnhancementCompleteMessage() {
		SaveEnhancementState(false);
		
		if(OnEnhancementEnd != null) {
			OnEnhancementEnd.Invoke(enhancementName);
		}
	}

	public void SubscribeToEnhEnd(EnhComplete method) {
		OnEnhancementEnd += method;
	}

	public void UnsubFromEnhEnd(EnhComplete method) {
		OnEnhancementEnd -= method;
	}

	public delegate void EnhComplete(string enhName);
}
