/*
 * Runs the super-mode cycle. Hamster clicks add 1 and a repeating timer adds passiveBonusTickValue
 * toward superModeClickCriterion. Reaching the criterion asks ModeSwitchController to switch, and
 * the switch calls StartEffect back through its Effect field. StartEffect turns the mode on,
 * schedules FinishSuperMode and raises GameModeChanged; the second call turns it off again. A
 * switch requested while the item shop button is pressed waits for that button's
 * ToggleInactiveEvent. Progress and remaining time are saved on pause and quit.
 */
using UnityEngine;

public class SuperModeToggle : MonoBehaviour {

	public delegate void OnGameModeChangedHandler (bool special);
	public delegate void ModeChangedEffectHandler ();

	public event OnGameModeChangedHandler GameModeChanged;

	private ClickListener hamsterClicker;
	public ModeSwitchController modeSwitchController;
	public SpaceProgressBarController progressBar;
	public MenuBarButton itemShopController;

	public int superModeClickCriterion  = 1000;

	public float passiveBonusFrequency = 5;
	public int passiveBonusTickValue = 1;
	
	public float superModeDuration = 20f;
	public float SMDelay = 1f;

	private int superModeProgress;

	
	private bool hasBeenInited;

	private float timeSinceLastSMStart;
	private float currentSMDuration;
	private bool switchIsDelayed;

	private bool superModeActive;
	public bool IsSuperModeActive { get { return superModeActive; } private set { superModeActive = value; } }

	private bool switchingState;
	public bool IsInTransition {get { return switchingState; } private set { switchingState = value; } }

	private int SuperModeProgress {
		get {
			return superModeProgress;
		}
		set {
			// Progress is frozen while super mode runs or a switch is under way.
			if (superModeActive || switchingState)
				return;
			
			superModeProgress = value;
			
			// Overshoot is clamped; for example, 998 plus a tick of 5 stores 1000 and starts super
			// mode.
			if (superModeProgress >= superModeClickCriterion) {
				superModeProgress = superModeClickCriterion;
				if (!switchingState)
					StartSuperMode();
			}
		}
	}

	void OnApplicationQuit () {
		if (IsSuperModeActive) {
			// Remaining time is the duration minus the time elapsed; started at 120 s with 20 s,
			// quitting at 130 s saves 10.
			Singleton<PlayerData>.Instance.SaveSpecialModeRemainder( currentSMDuration - (Time.time - timeSinceLastSMStart), true);
		}

		Singleton<PlayerData>.Instance.SaveSpecialModeProgress(SuperModeProgress, true);
	}

	void OnApplicationPause (bool pause) {
		if (pause) {
			if (hasBeenInited) {
				if (IsSuperModeActive) {
					Singleton<PlayerData>.Instance.SaveSpecialModeRemainder( currentSMDuration - (Time.time - timeSinceLastSMStart), true);
				}

				Singleton<PlayerData>.Instance.SaveSpecialModeProgress(SuperModeProgress, true);
			}
		}
	}

	void Start() {
		// Must be wired before any switch, since both ChangeTo methods of the controller invoke
		// Effect.
		modeSwitchController.Effect = StartEffect;
		
		hamsterClicker = GameObject.FindGameObjectWithTag("HamsterCL").GetComponent<ClickListener>();
		hamsterClicker.OnHamsterClickEvent += AddToProgresWithClick;
		
		InvokeRepeating("AddToProgress", passiveBonusFrequency, passiveBonusFrequency);
		superModeActive = false;

		// A saved value at the criterion starts super mode here, while hasBeenInited is false, so
		// the switch is instant and StartEffect uses the saved remainder.
		LoadProgress();

		// When the load above began a switch, StartEffect sets this flag instead.
		if (!switchingState)
			hasBeenInited = true;
	
		Singleton<PlayerData>.Instance.RegisterForAutoSaving(SMProgressSaveCallback);

	}	

	void Update () {
		if (IsSuperModeActive) {
			// The bar drains from the remaining time over the full duration, so a restored
			// remainder of 10 out of 20 starts at 0.5.
			progressBar.SetProgress((currentSMDuration - (Time.time - timeSinceLastSMStart)) / superModeDuration);
		}
	}
	
	private void LoadProgress () {
		SuperModeProgress = Singleton<PlayerData>.Instance.LoadSpecialModeProgress();
		
		DisplayProgress();
	}
	
	private void AddToProgresWithClick () {
		SuperModeProgress += 1;
		
		DisplayProgress();
	}
	
	private void AddToProgress () {
		SuperModeProgress += passiveBonusTickValue;
		
		DisplayProgress();
	}
	
	private void Reset () {
		// Writes the backing field because the property setter ignores writes while super mode is
		// active.
		superModeProgress = 0;
		DisplayProgress();
		
		superModeActive = false;		
	}
	
	private void DisplayProgress () {
		if (!IsSuperModeActive)
			progressBar.SetProgress(GetNormalizedProgress());
	}
	
	public float GetNormalizedProgress () {
		// The cast avoids integer division; 500 out of 1000 gives 0.5.
		return (float)superModeProgress / superModeClickCriterion;
	}

	private void StartSuperMode () {
		// Prevents a second subscription while an earlier request still waits on the shop button.
		if (switchIsDelayed) {
			return;
		}

		switchingState = true;

		if (itemShopController.IsPressed) {	
			itemShopController.ToggleInactiveEvent += StartDelayed;
			switchIsDelayed = true;
			return;
		}
		
		SuperModeStartActions();
	}

	private void StartDelayed (MenuBarButton sender, System.EventArgs args) {
		itemShopController.ToggleInactiveEvent -= StartDelayed;
		// Starting waits SMDelay after the shop closes, whereas a delayed finish runs at once.
		Invoke("SuperModeStartActions", SMDelay);
	}

	private void SuperModeStartActions () {
		modeSwitchController.Switch(true, !hasBeenInited);
		switchIsDelayed = false;
	}

	private void FinishSuperMode () {
		if (switchIsDelayed) {
			return;
		}

		switchingState = true;

		if (itemShopController.IsPressed) {
			itemShopController.ToggleInactiveEvent += FinishDelayed;
			switchIsDelayed = true;
			return;
		}
		
		SuperModeFinishActions();
	}

	private void FinishDelayed (MenuBarButton sender, System.EventArgs args) {
		itemShopController.ToggleInactiveEvent -= FinishDelayed;
		SuperModeFinishActions();
	}

	private void SuperModeFinishActions () {
		modeSwitchController.Switch(false, false);
		switchIsDelayed = false;
	}

	private void StartEffect () {
		// The same callback serves both directions, and superModeActive tells which one this is.
		if (superModeActive) {
			Reset();
			FireGameModeChangedEvent(false);
		}
		else {
			superModeActive = true;
			if (hasBeenInited) {
				currentSMDuration = superModeDuration;
			} else {
				currentSMDuration = Singleton<PlayerData>.Instance.LoadSpecialModeRemainder();
				hasBeenInited = true;
			}

			// Schedules the end of the mode after the chosen duration.
			Invoke("FinishSuperMode", currentSMDuration);

			FireGameModeChangedEvent(true);
			timeSinceLastSMStart = Time.time;
		}

		// Cleared here, during the door sequence, so progress can count again once the mode has
		// changed.
		switchingState = false;
	}

	private void FireGameModeChangedEvent (bool special) {
		if (GameModeChanged != null) {
			GameModeChanged(special);
		}
	}
	
	private void SMProgressSaveCallback () {
		Singleton<PlayerData>.Instance.SaveSpecialModeProgress(SuperModeProgress, false);
	}
}
