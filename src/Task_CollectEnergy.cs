/*
 * Measures progress as the growth of the tracker's total energy collected since a stored baseline,
 * not by summing individual events. Every energy change triggers a recompute, and Reset moves the
 * baseline to the current total.
 */
using UnityEngine;

public class Task_CollectEnergy : TaskCriterionGeneric
{
	private static string progressStringFormatC = "{0} energy left";
	private static string descriptionStringFormatC = "Collect {0} energy.";
	
	private float startingEnergyLevel;
	
	/// <summary>
	/// Ignores CurrentProgress: with a total of 1500 and a baseline of 1000, progress is 500.
	/// </summary>
	public override float UpdateProgress (float CurrentProgress) {
		return Singleton<ProgressTracker>.Instance.TotalEnergyCollected - startingEnergyLevel;
	}
	
	public override void Setup (string name, float criterion, CriterionChangedEvent cce, float energyReward, float epsReward, bool firstInSession = false, float progress = 0f) {
		// When restoring, the baseline is moved back by the saved progress so earlier collection
		// still counts. A total of 1000 with 200 saved gives a baseline of 800, which yields 200
		// at once.
		if (firstInSession)
			startingEnergyLevel = Singleton<ProgressTracker>.Instance.TotalEnergyCollected - PlayerData.Instance.LoadCurrentTaskProgress();
		else 
			startingEnergyLevel = Singleton<ProgressTracker>.Instance.TotalEnergyCollected;
		SetUIStringFormats(descriptionStringFormatC, progressStringFormatC);
		SetCriterionChangedHandler(cce);
	}
	
	public override void Reset()
	{
		// Starts counting from now, so energy collected before the reset does not count.
		startingEnergyLevel = Singleton<ProgressTracker>.Instance.TotalEnergyCollected;
	}
	
	private void OnEnergyLevelChanged () {
		criterionChangedHandler();
	}
	public override void UnsetCriterionChangedHandler (CriterionChangedEvent cce) {
		base.UnsetCriterionChangedHandler (cce);
		Singleton<ProgressTracker>.Instance.EnergyChangedEvent -= OnEnergyLevelChanged;
	}
	
	public override void SetCriterionChangedHandler (CriterionChangedEvent cce) {
		base.SetCriterionChangedHandler (cce);
		Singleton<ProgressTracker>.Instance.EnergyChangedEvent += OnEnergyLevelChanged;
	}
}
