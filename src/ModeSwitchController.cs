/*
 * Switches the scene between normal and special mode, either behind a pair of sliding doors or at
 * once. In the animated path, Switch plays the doors forward and blocks input through the
 * Deactivator. When the forward tween reports through OnDoorInPosition, the ChangeMode coroutine
 * swaps the background resources. It then runs the Effect callback, moves the camera and
 * illuminator, lifts the input block and plays the doors back. When the reverse tween reports, the
 * doors are hidden. switchingToSpecial carries the requested direction from Switch to these later
 * callbacks, and locked keeps two ChangeMode runs from overlapping.
 */
using UnityEngine;
using System.Collections;

public class ModeSwitchController : MonoBehaviour {

	public GameObject cameraObj, uiCamObj; 
	public GameObject door_p1, door_p2;
	public GameObject simpleBackground;
	public GameObject specialBackground, illuminator;

	/// <summary>
	/// Assigned by SuperModeToggle.Start and invoked inside both ChangeTo methods, so it must be
	/// set before the first switch completes.
	/// </summary>
	public SuperModeToggle.ModeChangedEffectHandler Effect;

	public AudioClip switchSound;
	public AudioClip switchBackSound;
	public AudioClip startSlidingSound;
	public AudioClip specialModeMusic;

	public string specialModeBackgroundPath;
	public Vector3 specialModeBackgroundPosition;
	public string normalModeBackgroundPath;
	public Vector3 normalModeBackgroundPosition = Vector3.zero;

	public SpaceModeAssetLoader spaceModeAssetLoader;
    public GUIAssetLoader guiAssetLoader;


	private TweenPosition doorTweener_1, doorTweener_2;
	private bool switchingToSpecial;
	private Vector3 cameraBaseOffset;
	/// <summary>
	/// Set for the whole ChangeMode coroutine, so a second door callback that arrives mid-change is
	/// dropped instead of loading resources twice.
	/// </summary>
	private bool locked = false;

	void Awake () {
		SetUpTweeners();

		// Captured before any switch, so the camera keeps this same offset from whichever
		// background is current; for example, an offset of (0,0,-10) with a background at (0,50,0)
		// puts the camera at (0,50,-10).
		cameraBaseOffset = cameraObj.transform.localPosition;
	}

	void Start() {
		// Overrides any inspector value with the pooled main background, which UnloadMainScreen
		// may later destroy and LoadMainScreenAsync recreate.
		simpleBackground = ScriptPool.GetInstance().mainBackground;
	}
	
	private void ChangeToSpecialMode () {
		Effect();

		Singleton<SoundSetting>.Instance.PlayMusic(this.specialModeMusic, true);

		cameraObj.transform.localPosition = specialBackground.transform.localPosition + cameraBaseOffset;
		// Only the y coordinate follows the background; x and z keep their current values.
		illuminator.transform.localPosition = new Vector3(illuminator.transform.localPosition.x, specialBackground.transform.localPosition.y, illuminator.transform.localPosition.z);
	}

	private void ChangeToSimpleMode () {
		Effect();

		Singleton<SoundSetting>.Instance.PlayMusic(true);

		cameraObj.transform.localPosition = simpleBackground.transform.localPosition + cameraBaseOffset;
		illuminator.transform.localPosition = new Vector3(illuminator.transform.localPosition.x, simpleBackground.transform.localPosition.y, illuminator.transform.localPosition.z);
	
	}
	
	/// <summary>
	/// The flag is stored rather than passed along because the door callbacks that act on it arrive
	/// later.
	/// </summary>
	public void Switch (bool isSpecial, bool instant = false) {
		switchingToSpecial = isSpecial;
		if (instant) {
			StartCoroutine(StartSpecialModeInstantly());
		} else {
			PlayCoveringDoorAnimationFwd();		
		}
	}
	
	private void PlayCoveringDoorAnimationFwd () {
		Singleton<SoundSetting>.Instance.PlaySound(startSlidingSound);
		
		SetDoorActive(true);
		DoorSlide(true);
		
		// Paired with the enable request near the end of ChangeMode, once the new mode is in
		// place.
		Singleton<Deactivator>.Instance.ProcessExclusiveDisableRequest();
	}

	private IEnumerator StartSpecialModeInstantly () {
		SetDoorActive(true);
		cameraObj.transform.position = new Vector3(0, -100, 0);

		// The UI camera stays off until ChangeMode has finished the resource swap and camera move.
		uiCamObj.GetComponent<Camera>().enabled = false;

		// ChangeMode still plays the doors in reverse at its end, and the reverse completion then
		// hides the doors activated above.
		yield return StartCoroutine(ChangeMode(true));

		uiCamObj.GetComponent<Camera>().enabled = true;
	}
	
	private void PlayCoveringDoorAnimationBack () {
		DoorSlide(false);
	}
	
	public void OnDoorVisuallyInPosition () {
		// The direction is read from the first door only; DoorSlide always drives both doors the
		// same way.
		if(CurrentDirection() == AnimationOrTween.Direction.Forward) {
			if (switchingToSpecial) {
				Singleton<SoundSetting>.Instance.PlaySound(switchSound);
			} else {
				Singleton<SoundSetting>.Instance.PlaySound(switchBackSound);
			}
		}
	}

	public void OnDoorInPosition () {
		// Forward completion means the screen is covered, so the mode change starts; reverse
		// completion means the doors are open again and can be hidden.
		if(CurrentDirection() == AnimationOrTween.Direction.Forward) {
			StartCoroutine(ChangeMode());
		} else {
			SetDoorActive(false);
		}
	}
	
	private IEnumerator ChangeMode (bool instant = false) {
		// A change already in progress wins, and this call neither waits nor queues.
		if (locked) {
			yield break;
		}

		locked = true;
		
		// Only low-memory devices keep the half-second pause between unloading and loading; other
		// devices wait a single frame.
		if (!PreGameController.isLowMemoryDevice) {
			instant = true;
		}

		if (switchingToSpecial) {
			yield return StartCoroutine(SetSpecialModeResourceConfiguration(instant));			
			ChangeToSpecialMode();
		} else {
			yield return StartCoroutine(SetNormalModeResourceConfiguration(instant));
			ChangeToSimpleMode();
		}
		
		Singleton<Deactivator>.Instance.ProcessExclusiveEnableRequest();
		
		PlayCoveringDoorAnimationBack();

		locked = false;
	}

	private IEnumerator SetSpecialModeResourceConfiguration (bool instant) {
		// Frees the normal background first, on low-memory devices only, before the special one is
		// instantiated.
		UnloadMainScreen();
	
		if (instant) {
			yield return new WaitForEndOfFrame();
		} else {
			yield return new WaitForSeconds(0.5f);
		}

		spaceModeAssetLoader.LoadAssets();
        // A fresh copy is instantiated on every switch into special mode and destroyed again in
        // SetNormalModeResourceConfiguration.
        specialBackground = Instantiate(Resources.Load(specialModeBackgroundPath) as GameObject, specialModeBackgroundPosition, Quaternion.identity);
	}

	private IEnumerator SetNormalModeResourceConfiguration (bool instant) {
		// The counter is stopped before the object that carries it is destroyed.
		specialBackground.GetComponent<ClickRateCounter>().StopCounting();
		Destroy(specialBackground);
		spaceModeAssetLoader.UnloadAssets();
		// Yielding the async operation waits for unused assets to unload, and only then is a
		// collection forced.
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
				
		if (instant) {
			yield return new WaitForEndOfFrame();
		} else {
			yield return new WaitForSeconds(0.5f);
		}
		
		// Recreates the normal background only where UnloadMainScreen removed it.
		yield return StartCoroutine(LoadMainScreenAsync());
	}

	private void SetUpTweeners () {
		// With either door unassigned, the tweener fields keep their previous values.
		if (door_p1 == null || door_p2 == null)
			return;
		doorTweener_1 = door_p1.GetComponent<TweenPosition>();
		doorTweener_2 = door_p2.GetComponent<TweenPosition>();    
	}
	
	private void SetDoorActive (bool active) {
		if (door_p1 == null || door_p2 == null)
			return;
		door_p1.SetActive(active);
		door_p2.SetActive(active);
	}
	
	private void DoorSlide (bool forward) {
        // Each slide asks for a gate; when one is returned, its first two children replace the
        // doors and the tweeners are rebound, otherwise the current doors are used.
        LoadGates();
		if (forward) {
			doorTweener_1.PlayForward();
			doorTweener_2.PlayForward();
		} else {
			doorTweener_1.PlayReverse();
			doorTweener_2.PlayReverse();
		}
	}

    private void LoadGates() {
        GameObject gate = guiAssetLoader.LoadGate();
        if (gate == null)
            return;
        // Gives the gate's component a reference back to this controller.
        gate.GetComponent<GatePositionController>().modeSwitcher = this;
        door_p1 = gate.transform.GetChild(0).gameObject;
        door_p2 = gate.transform.GetChild(1).gameObject;
        SetUpTweeners();
    }
	
	private AnimationOrTween.Direction CurrentDirection () {
		return doorTweener_1.direction;
	}

	private void UnloadMainScreen () {
		if (PreGameController.isLowMemoryDevice) {
			Destroy(simpleBackground);
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			simpleBackground = null;
		}
	}

	private IEnumerator LoadMainScreenAsync () {
		// Both conditions are needed: high-memory devices never unloaded the background, and a
		// background that is still present must not be duplicated.
		if (PreGameController.isLowMemoryDevice && simpleBackground == null) {
			ResourceRequest resrq = Resources.LoadAsync(normalModeBackgroundPath);
			yield return resrq;
			simpleBackground = Instantiate(resrq.asset as GameObject, normalModeBackgroundPosition, Quaternion.identity);
		}
	}
}
