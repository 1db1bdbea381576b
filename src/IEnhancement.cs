/*
 * Enhancement effect contract: applied, removed or resumed from a time, stacked by increments,
 * configured with bonus and duration, cloned, and linked to a host it alerts about completion.
 */
using UnityEngine;

/// <summary>
/// One parameterless handler type serves both the start and finish events.
/// </summary>
public delegate void EnhancementEventHandler();

public interface IEnhancement {
	event EnhancementEventHandler OnEffectStarted;
	event EnhancementEventHandler OnEffectFinished;

	void ApplyEffect();
	void ApplyEffectFromTime(float time);
	void RemoveEffect();
		
	void AlertHostOfIncompleteEffect(float remainingTime);
	void AlertHostOfEffectCompletion();
	
	void SetHost(IEnhancementHost host);
	
	void Increment();
	void Increment(int times);
	void AcceptData(IEnhancementDataPackage dataPackage);
	
	void SetBonus(float newBonus);
	float GetBonus();
	
	void SetDuration(float newDur);
	
	bool IsActive();
	
	GameObject GetEffectLabel();
	float TimeSinceActivation();
	bool IsTemporary();
	
	IEnhancement Clone();

	string GetName();
	
	bool TimerTicksOffline();
}
