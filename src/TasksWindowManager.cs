/*
 * Connects a task window to the shared TaskUIController and TaskManager found through ScriptPool.
 * When the window wakes, it copies its own scene objects into the controller, initializes the
 * window side and redraws the current task. Deinit tells the controller that the window is gone.
 */
using UnityEngine;

public class TasksWindowManager : WindowManager {
	
	public TaskUIController controller;
	public TaskManager taskManager;
	
	public UIButton claimButton;
	public GameObject completedTick;
	public GameObject wrongTimePopup;
	public UILabel TWProgressLabel;
	public UILabel DescriptionLabel;
	public UILabel EnergyRewardLabel;
	public UILabel EPSRewardLabel;
	
	public GameObject flyingEnergyContainer;
	
	public GameObject activatedGlow;
	public GameObject activeButtonParticle;
	
	void Awake () {
		
        controller = ScriptPool.GetInstance().taskUIController;
		taskManager = ScriptPool.GetInstance().taskManager;
		
		// The references must be copied first, because InitializeWindow reads these fields.
		MapToUIController();
		controller.InitializeWindow();
		// Runs after InitializeWindow has set windowExists, so the window labels and reward labels
		// are filled in.
		taskManager.RefreshTaskUI();

    }
	
	void Update () {
	}
	
	private void MapToUIController () {
		controller.claimButton = claimButton;
		controller.completedTick = completedTick;
		controller.wrongTimePopup = wrongTimePopup;
		controller.TWProgressLabel = TWProgressLabel;
		controller.DescriptionLabel = DescriptionLabel;
		controller.EnergyRewardLabel = EnergyRewardLabel;
		controller.EPSRewardLabel = EPSRewardLabel;
		controller.flyingEnergyContainer = flyingEnergyContainer;
		controller.activatedGlow = activatedGlow;
		controller.activeButtonParticle = activeButtonParticle;
	}
	
	public void Deinit()
	{
		// Guarded because controller is set only in Awake.
		if(controller != null)
		{
			controller.Deinitialize();
		}
	}
}
