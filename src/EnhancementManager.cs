/// <summary>
/// EnhancementManager.
/// This is a singleton with the chief job of keeping track of and expiring enhancements.
/// Also allows for updating enhancement durations.
/// </summary>
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

///
/// EnhancementManager : Deals with the times of all this effects. Starts the effect. Ends it latter
///
public class EnhancementManager : Singleton<EnhancementManager> {
	
	// Dictionary with the hash map of all the IEnhancement list
	private Dictionary<IEnhancement, float> durationDict = new Dictionary<IEnhancement, float>();

	//no need to get fancy, there'll only ever be a small number of coroutines!
	private Dictionary<IEnhancement, Coroutine> coroutineDict = new Dictionary<IEnhancement, Coroutine>();

	/// <summary>
	/// Init the effects
	/// </summary>
	/// <param name="enh">The effect.</param>
	/// <param name="duration">Duration.</param>
	public void StartEffect(IEnhancement enh, float duration)
	{
		// Keyed by the enhancement instance. Starting the same instance again replaces its stored
		// duration and coroutine handle.
		durationDict[enh] = duration;
		coroutineDict[enh] = StartCoroutine(EndEffect(enh, duration));
	}

	/// <summary>
	/// Ends the effect
	/// </summary>
	/// <returns>The effect.</returns>
	/// <param name="enh">Enh.</param>
	/// <param name="duration">Duration.</param>
	public IEnumerator EndEffect(IEnhancement enh, float duration)
	{
		// WaitForSeconds counts scaled game time and only advances while this object is active.
		yield return new WaitForSeconds(duration);
		// Bookkeeping is dropped first, so later saves no longer report this enhancement as having
		// time left.
		durationDict.Remove(enh);
		coroutineDict.Remove(enh);
		enh.RemoveEffect();
		enh.AlertHostOfEffectCompletion();
	}

	/// <summary>
	/// Lifetime Methods
	/// </summary>
	void OnApplicationQuit() {
		// Remaining times are persisted whenever the app may be killed: on quit, on pause and on
		// losing focus.
		SaveCurrentDurations();
	}

	void OnApplicationPause(bool pause) {
		if(pause == true) {
			SaveCurrentDurations();
		}
	}

	void OnApplicationFocus(bool focus) {
		if(focus == false) {
			SaveCurrentDurations();
		}
	}

	/// <summary>
	/// For when the enhancement needs to have its remaining time updated.
	/// </summary>
	public float RecalculateDuration(IEnhancement enh, float timeToSubtract)
	{
		if(enh == null)
			return 0;

		if(durationDict.ContainsKey(enh))
		{
			// The effect is removed and its timer stopped before reapplying, so the bonus is not
			// stacked.
			enh.RemoveEffect();
			StopCoroutine(coroutineDict[enh]);
			
			// Remaining time is the original duration minus time since activation minus the extra
			// cut. For example, 60 - 20 - 15 leaves 25 seconds.
			float duration = durationDict[enh] - enh.TimeSinceActivation() - timeToSubtract;
			
			if(duration > 0)
			{
				enh.ApplyEffectFromTime(duration);
				return duration;
			}
			else
			{
				// Already expired. The effect was removed above, so only the bookkeeping and the
				// host notice remain.
				durationDict.Remove(enh);
				coroutineDict.Remove(enh);
				enh.AlertHostOfEffectCompletion();
				return 0;
			}
		}
		return 0;
	}

	public void SaveCurrentDurations()
	{
		foreach(KeyValuePair<IEnhancement, float> pair in durationDict)
		{
			// Hosts receive the seconds still left, not the original duration.
			pair.Key.AlertHostOfIncompleteEffect(pair.Value - pair.Key.TimeSinceActivation());
		}
	}

	public float GetDurationOfEnhancement(IEnhancement enh)
	{
		if(durationDict.ContainsKey(enh))
		{
			return (durationDict[enh] - enh.TimeSinceActivation());
		}
		else
		{
			// -1 means no timer is tracked for this instance.
			return -1; // temporary checker
		}
	}
}
