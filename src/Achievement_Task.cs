/*
 * Counts completed tasks. Initialize takes the TaskManager from the object tagged
 * "MainController". Every TaskCompleted raise adds one to the host's progress, whatever the task.
 */
using UnityEngine;

public class Achievement_Task : IAchievementStrategy {
	

	private TaskManager taskManager;

	private Achievement host;
	private AchievementProgressSetter SetHostProgress;
	
	public void Initialize(Achievement a, AchievementProgressSetter aps) {
		host = a;
		SetHostProgress = aps;

		taskManager = GameObject.FindGameObjectWithTag("MainController").GetComponent<TaskManager>();
		taskManager.TaskCompleted += OnTaskCompleted;
	}
	
	protected virtual void OnTaskCompleted(Task t) {
		SetHostProgress(host.Progress+1);
	}

	
	public void ExecutePeriodic() {}
	public string GetDescription(float criterion, bool twoLiner, bool requireFull = false) {
		if(twoLiner)
			return string.Format("Complete \n{0} tasks", criterion.ToString("F0"));
		else
			return string.Format("Complete {0} tasks", criterion.ToString("F0"));
	}
}	
