/*
 * Keeps one active task chosen from the tasks array and drives its lifecycle. It restores the
 * saved task at start or picks a random one, wires autosave and progress events, and refreshes the
 * UI. On a claim it pays the reward over time, and once the payout finishes it moves to a new
 * random task. When the application pauses or quits, it settles any payout still running before
 * saving progress.
 */
using UnityEngine;

public class TaskManager : MonoBehaviour 
{
	public delegate void TaskCompletedEventHandler(Task t);
	
	public event TaskCompletedEventHandler TaskCompleted;
	
	private bool intermediatePhase = false;
	private Task currentTask;
	public Task[] tasks;
	public TaskUIController uiController;
	
	/// <summary>
	/// On quit, a payout still running is rolled back rather than completed, and then progress is
	/// saved.
	/// </summary>
	void OnApplicationQuit () {
		if (intermediatePhase) {
			currentTask.CancelRewardOverTime();
		}
		currentTask.SaveState();
	}
	
	void OnApplicationPause (bool pause) {
		if (pause) {
			if (currentTask == null)
			{
				return;
			}
			// On pause, a payout still running is completed at once; its finish action moves on to
			// the next task before saving.
			if (intermediatePhase) {
				currentTask.ForceFinishRewardOverTime();
			}
			currentTask.SaveState();
		}
	}
	// Use this for initialization
	void Start () {
		uiController.Initialize();
		RestoreTask ();
	}
	
	private void RestoreTask () {
		int index = PlayerData.Instance.LoadCurrentTaskId();
		// A stored id of -1 means no task was saved, so a fresh one is chosen.
		if (index == -1)
		{
			nextTask();
		}
		else
		{
			SetCurrentTask(index, false);
		}
	}
	
	void nextTask () {
		uiController.ToggleEnergyFlyingTween(false);
		intermediatePhase = false;
		if (currentTask != null)
		{
			currentTask.ProgressChangedEvent -= new Task.ProgressChangedHandler(OnTaskCriterionChanged);
		}
		// Unity's integer Random.Range excludes the upper bound, so any index in the array can
		// come up, including the task that just finished.
		int index = Random.Range(0, tasks.Length);
		
		SetCurrentTask(index);
		
		PlayerData.Instance.UpdatePassableValues();
	}
	
	void SetCurrentTask (int index, bool taskIsNew = true)
	{
		if (currentTask != null)
		{
			currentTask.SetInactive();
			PlayerData.Instance.UnregisterForAutoSaving(currentTask.SaveStateCallback);
		}
		currentTask = tasks [index];
		// Passes true when restoring, so the criterion treats saved progress as already earned.
		currentTask.Reset(!taskIsNew);
		PlayerData.Instance.RegisterForAutoSaving(currentTask.SaveStateCallback);
		if (taskIsNew)
		{
			PlayerData.Instance.SaveCurrentTaskId(index);
			PlayerData.Instance.SaveCurrentTaskProgress(currentTask.Progress);
			TaskModifierCalculator.Instance.DoNotRecalculateModifier(false);
		}
		else 
		{
			// Must follow Reset, which zeroes progress, so the saved value is not overwritten.
			currentTask.LoadState();
			TaskModifierCalculator.Instance.DoNotRecalculateModifier(true);
		}
		currentTask.GiveApproval();
		currentTask.ProgressChangedEvent += new Task.ProgressChangedHandler(OnTaskCriterionChanged);
		// Runs before the UI update so the reward labels show the modified amounts.
		currentTask.ModifyReward ();

		uiController.UpdateUI(currentTask);
		uiController.SetUpRewardLabels(currentTask);
	}
	
	public void RefreshTaskUI()
	{
		uiController.UpdateUI(currentTask);
		uiController.SetUpRewardLabels(currentTask);
	}
	
	public void OnTaskCriterionChanged () {
		uiController.UpdateUI(currentTask);
	}
	
	public void ClaimTaskReward () {
		// Ignores repeated claims while a payout is already running.
		if (intermediatePhase) return;
		intermediatePhase = true;
		
		uiController.ToggleEnergyFlyingTween(true);
		// Pays the reward over 50 ticks across 2 seconds, then calls nextTask when done.
		currentTask.RewardOverTime(50, 2, uiController, new Task.OnRewardFinishedAction(nextTask));
		
		FireTaskCompletedEvent();
	}
	
	private void FireTaskCompletedEvent () {
		if (TaskCompleted != null) {
			TaskCompleted (currentTask);
		}
	}
}
