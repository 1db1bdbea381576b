/*
 * Holds one task's goal, progress and reward, and pays that reward either at once or in even
 * slices over time. Initialize picks a criterion object from the task's Type, and that object
 * calls back into OnCriterionChanged whenever its tracked event occurs. The callback asks the
 * criterion for a new progress value and writes it through the Progress setter, which clamps it
 * and raises ProgressChangedEvent. Base reward and criterion values are captured at initialization
 * so ModifyReward can recompute them later. The coroutine payout shares ERewLeft and EpsRewLeft
 * with the cancel and force-finish paths, so either path can settle what is still unpaid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Task : IEnhancementHost
{
	public string name;
	public enum Type {ClickCount, CollectEnergy, OpenLotteryBoxes, PurchaseUpgrades, PurchaseItems, PurchaseBuildings};
	public Type type;
	
	protected string progressStringFormat = "{0}";
	protected string descriptionStringFormat = "{0}";
	
	private float progress;
	public float criterion;
	/// <summary>
	/// Captured in Initialize; ModifyReward always computes from these base values, so calling it
	/// repeatedly does not stack modifiers on already modified numbers.
	/// </summary>
	private float baseCriterion;
	public bool scalingCriterion;
	public float energyReward;
	private float baseEnergyReward;
	public float epsReward;
	private float baseEPSReward;
	
	public string otherRewardNames;
	
	protected IEnhancement otherRewards;
	
	public delegate void ProgressChangedHandler ();
	public delegate void OnRewardFinishedAction ();
	
	/// <summary>
	/// Amounts still unpaid while RewardCoroutine runs; they are reset to 0 once the payout
	/// completes or is force-finished.
	/// </summary>
	protected float ERewLeft;
	protected float EpsRewLeft;
	protected Coroutine rewardCoroutine;
	
	public event ProgressChangedHandler ProgressChangedEvent;
	
	protected ITaskCriterion criterionManager;
	protected bool isInited = false;
	/// <summary>
	/// While false, the Progress setter ignores every write, so progress stays frozen until
	/// GiveApproval is called.
	/// </summary>
	protected bool approved = true;
	
	protected OnRewardFinishedAction rewAction;
	
	/// <summary>
	/// Both rewards are capped at EnergyManager.MaxEnergy, so an input above the cap is stored as
	/// the cap itself.
	/// </summary>
	public virtual void Setup (string name, float criterion, float energyReward, float epsReward, int progress = 0) {
		this.name = name;
		this.criterion = criterion;
		this.progress = progress;
		this.energyReward = (energyReward > EnergyManager.MaxEnergy)? EnergyManager.MaxEnergy : energyReward;
		this.epsReward = (epsReward > EnergyManager.MaxEnergy)? EnergyManager.MaxEnergy : epsReward;
	}
	
	public virtual string GetProgressString () {
		if (IsCompleted())
		{
			return "Completed.";
		}
		return criterionManager.GetProgressString(DistanceToCompletion());
	}
	
	public virtual string GetDescription () {
		return criterionManager.GetDescriptionString(criterion);
	}
	
	/// <summary>
	/// This also clamps stored progress as a side effect: with criterion 100 and progress 120 it
	/// returns 0 and sets progress back to 100.
	/// </summary>
	public float DistanceToCompletion () {
		float left = criterion - progress;
		if (left < 0) {
			left = 0;
			progress = criterion;
		}
		return left;
	}
	
	public bool IsCompleted () {
		return criterion <= progress;
	}
	
	public void Reward () {
		EnergyManager.Instance.AddEnergy(energyReward);
		EnergyManager.Instance.AddPeriodicEnergyBonus_Passive(epsReward);
		if (otherRewards != null)
		{
			otherRewards.ApplyEffect();
		}
	}
	
	private float RewardEnergyPartially (float part) {
		float amount = energyReward * part;
		if (amount > EnergyManager.MaxEnergy) amount = EnergyManager.MaxEnergy;
		EnergyManager.Instance.AddEnergy(amount);
		return amount;
	}
	
	private float RewardEPSPartially (float part) {
		float amount = epsReward * part;
		EnergyManager.Instance.AddPeriodicEnergyBonus_Passive(amount);
		return amount;
	}
	
	/// <summary>
	/// The coroutine runs on the shared CoroutineServices instance rather than on this plain
	/// serializable object, and the handle is kept so cancel or force-finish can stop it.
	/// </summary>
	public void RewardOverTime (int ticks, float duration, TaskUIController ui, OnRewardFinishedAction action = null) {
		rewardCoroutine = CoroutineServices.Instance.StartCoroutine(RewardCoroutine(ticks, duration, ui, action));
	}
	
	/// <summary>
	/// EpsRewLeft - epsReward is the negative of what has already been paid. With epsReward 10 and
	/// 4 still left, this adds -6, which undoes the six units paid so far.
	/// </summary>
	public void CancelRewardOverTime () {
		CoroutineServices.Instance.StopCoroutine(rewardCoroutine);
		EnergyManager.Instance.AddPeriodicEnergyBonus_Passive(EpsRewLeft - epsReward);
		EnergyManager.Instance.AddEnergy(ERewLeft - energyReward);
		Singleton<BatteryController>.Instance.blockUpdatingPassableValues = false;
	}
	/// <summary>
	/// Pays the unpaid remainder at once and runs the same completion steps as the end of
	/// RewardCoroutine, including the stored finish action.
	/// </summary>
	public void ForceFinishRewardOverTime () {
		CoroutineServices.Instance.StopCoroutine(rewardCoroutine);
		EnergyManager.Instance.AddPeriodicEnergyBonus_Passive(EpsRewLeft);
		EnergyManager.Instance.AddEnergy(ERewLeft);
		if (rewAction != null)
		{
			rewAction();
		}
		Singleton<BatteryController>.Instance.blockUpdatingPassableValues = false;
		if (otherRewards != null)
		{
			otherRewards.ApplyEffect();
		}
		ERewLeft = 0;
		EpsRewLeft = 0;
	}
	
	/// <summary>
	/// Each tick pays 1/ticks of each reward. With ticks 50, duration 2 and energyReward 500, every
	/// 0.04 s adds 10 energy until ERewLeft reaches about 0. With ticks 0 the loop is skipped and
	/// the full amount is paid after it.
	/// </summary>
	private IEnumerator RewardCoroutine (int ticks, float duration, TaskUIController ui, OnRewardFinishedAction action) {
		Singleton<BatteryController>.Instance.blockUpdatingPassableValues = true;
		int ticksLeft = ticks;
		ERewLeft = energyReward;
		EpsRewLeft = epsReward;
		rewAction = action;
		while (ticksLeft > 0) {
			ticksLeft--;
			ERewLeft -= RewardEnergyPartially(1f / ticks);
			EpsRewLeft -= RewardEPSPartially(1f / ticks);
			ui.RefreshRewardLabelText(ERewLeft, EpsRewLeft);
			yield return new WaitForSeconds(duration / ticks);
		}
		// Pays whatever the per-tick slices left behind, such as float rounding or an amount cut
		// by the MaxEnergy cap in RewardEnergyPartially.
		EnergyManager.Instance.AddPeriodicEnergyBonus_Passive(EpsRewLeft);
		EnergyManager.Instance.AddEnergy(ERewLeft);
		if (action != null) action();
		Singleton<BatteryController>.Instance.blockUpdatingPassableValues = false;
		if (otherRewards != null)
		{
			otherRewards.ApplyEffect();
		}
		ERewLeft = 0;
		EpsRewLeft = 0;
		yield break;
	}
	
	/// <summary>
	/// Stores the base values before anything modifies them. It then creates the criterion object
	/// that matches type and hands it OnCriterionChanged as its callback along with the current
	/// progress.
	/// </summary>
	public void Initialize (bool firstInSession) {
		baseEnergyReward = energyReward;
		baseEPSReward = epsReward;
		baseCriterion = criterion;
		switch (type) {
		case Type.ClickCount: 
			criterionManager = new Task_ClickCount ();
			break;
		case Type.CollectEnergy: 
			criterionManager = new Task_CollectEnergy ();
			break;
		case Type.OpenLotteryBoxes: 
			criterionManager = new Task_OpenLotteryBoxes ();
			break;
		case Type.PurchaseUpgrades: 
			criterionManager = new Task_UpgradesBought ();
			break;
		case Type.PurchaseItems: 
			criterionManager = new Task_ItemsBought ();
			break;
		case Type.PurchaseBuildings: 
			criterionManager = new Task_BuildingsBought ();
			break;
		}
		criterionManager.Setup(name, criterion, new CriterionChangedEvent(OnCriterionChanged), energyReward, epsReward, firstInSession, progress);
		isInited = true;
	}
	
	/// <summary>
	/// The first call builds the criterion object. Later calls only rebind the callback and reset
	/// the criterion. Progress is zeroed afterwards, so a restored task must call LoadState after
	/// this.
	/// </summary>
	public void Reset (bool firstInSession = false) {
		if (!isInited) {
			Initialize (firstInSession);
		} else {
			criterionManager.SetCriterionChangedHandler(new CriterionChangedEvent(OnCriterionChanged));
			criterionManager.Reset();
		}
		progress = 0;
	}
	
	public void SetInactive () {
		criterionManager.UnsetCriterionChangedHandler(new CriterionChangedEvent(OnCriterionChanged));
	}
	
	public void EnhancementsFromStrings(string enhancementName)
	{
		if (enhancementName == null) return;
		otherRewards = EnhancementList.GetEnhancementByName(enhancementName, this);
	}
	
	public void SaveState (bool instantSave = true) {
		PlayerData.Instance.SaveCurrentTaskProgress(progress, instantSave);
	}
	
	public virtual void LoadState () {
		progress = PlayerData.Instance.LoadCurrentTaskProgress();
	}
	
	protected virtual void SaveCriterion () {
		PlayerData.Instance.SaveCurrentTaskCriterion(criterion);
	}
	
	protected virtual float LoadCriterion () {
		return PlayerData.Instance.LoadCurrentTaskCriterion();
	}
	
	/// <summary>
	/// The criterion is rescaled only when scalingCriterion is set. Otherwise it keeps whatever
	/// value it already holds.
	/// </summary>
	public virtual void ModifyReward ()
	{
		energyReward = TaskModifierCalculator.Instance.ModifiedReward(baseEnergyReward, RewardType.Energy);
		epsReward = TaskModifierCalculator.Instance.ModifiedReward(baseEPSReward, RewardType.EPS);
		if (scalingCriterion)
		{
			criterion = TaskModifierCalculator.Instance.ModifiedReward(baseCriterion, RewardType.Other);
		}
	}
	
	public void AcceptEnhancementIncompleteMessage (float timeRemainder) {
		throw new System.NotImplementedException("Timed enhancements NYI");
	}
	
	public void AcceptEnhancementCompleteMessage () {
		throw new System.NotImplementedException("Timed enhancements NYI");
	}
	
	public virtual void WaitForApproval () {
		approved = false;
	}
	
	public virtual void GiveApproval () {
		approved = true;
	}
	
	protected virtual void FireProgressChangedEvent () {
		if (ProgressChangedEvent != null) {
			ProgressChangedEvent();
		}
	}
	
	/// <summary>
	/// The criterion object decides the new value from the current one, for example by adding a
	/// purchase price or by measuring a running total.
	/// </summary>
	protected void OnCriterionChanged()
	{
		Progress = criterionManager.UpdateProgress(Progress);
	}
	
	public float Progress
	{
		get
		{
			return progress;
		}
		// Writes are dropped while approval is pending. A value above criterion is clamped, so
		// progress never exceeds the goal, and listeners are notified even when the value has not
		// changed.
		set
		{
			if(!approved) return;
			if(value > criterion)
				value = criterion;
			progress = value;
			FireProgressChangedEvent();
		}
	}
	
	public void SaveStateCallback()
	{
		SaveState(false);
	}
}
