/*
 * Turns touches on the spaceships into bonus clicks during super mode. Each new touch whose 2D
 * point raycast hits this object is registered with the hamster click listener. An accepted click
 * plays a pooled sound, limited in rate and overlap, and spawns energy text at every ship. As a
 * background element, it also passes the click rate to each ship's animator.
 */
using UnityEngine;

public class SpaceshipClickListener : MonoBehaviour, IBackgroundElement, IStateful {

	private ClickListener mainClickListener;
	public SpaceshipController[] controllers;

	public float energyBonusFactor;
	public int maxSoundsAllowed = 5;
	public Vector3[] energyTextSpawnOffsetTop, energyTextSpawnOffsetBottom;
	public AudioClip spaceshipClickSound;
	private int soundsCurrentlyActive, currentSound;
	private AudioSource[] soundPool;

	public BackgroundController_Generic bgController;

	private Vector3[] spaceshipPositions;

	private float lastSoundTime = -1;
	public SuperModeToggle smt;

	void Start() {
		SetupSoundPool();
		
		bgController.SubscribeForUpdates(this);
		SetUpSpaceshipPositions();
		mainClickListener = ScriptPool.GetHamsterCL();
		
		smt = ScriptPool.GetInstance().superModeToggle;

	}
	
	private void SetupSoundPool () {
		// The pool size is fixed here, and currentSound cycles through it in turn.
		soundPool = new AudioSource[maxSoundsAllowed];
		for (int i = 0; i < maxSoundsAllowed; i++) {
			soundPool[i] = AudioManager.MakeSoundObject(this.gameObject, spaceshipClickSound);
		}
	}
	
	private void SetUpSpaceshipPositions () {
		spaceshipPositions = new Vector3[controllers.Length];
		// Replaces any inspector offsets with the values from each controller, one entry per ship.
		energyTextSpawnOffsetTop = new  Vector3[controllers.Length];
		energyTextSpawnOffsetBottom = new Vector3[controllers.Length];
		for (int i = 0; i < controllers.Length; i++) {
			// Position of the ship's parent plus this object's position, both local.
			spaceshipPositions[i] = controllers[i].transform.parent.localPosition + transform.localPosition;
			energyTextSpawnOffsetTop[i] = controllers[i].topTextOffset;
			energyTextSpawnOffsetBottom[i] = controllers[i].bottomTextOffset;
		}
	}

	void Update () {
		if (!smt.IsSuperModeActive)
			return;
		
		int count = Input.touchCount;
		
		for (int i = 0; i < count; i++) {
			Touch touch = Input.GetTouch(i);
			
			if (touch.phase == TouchPhase.Began) {
                // A zero direction makes this a point test at the touch position.
                RaycastHit2D raycast = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);
				
				if (raycast.collider != null) {
					if (raycast.collider.gameObject == this.gameObject) {
						HandleClick();
					}
				}
			}
		}
	}
	
	private void HandleClick () {
		// Energy text and sound follow only when the main listener reports the click as accepted.
		bool wasForeclick = mainClickListener.RegisterExternalClick(energyBonusFactor);

		if (wasForeclick) {
			// Throttle: with a 1-second clip and 5 sources, a new sound needs at least 0.2 s since
			// the last one, and at most 5 play at once, since each decrement is scheduled one clip
			// length later.
			if (soundPool != null && soundsCurrentlyActive < maxSoundsAllowed && (Time.time - lastSoundTime) > (spaceshipClickSound.length / maxSoundsAllowed)) {
				Singleton<SoundSetting>.Instance.PlaySource(soundPool[currentSound]);
				currentSound = (currentSound + 1) % maxSoundsAllowed;
				soundsCurrentlyActive++;
				lastSoundTime = Time.time;
				Invoke("DecrementSoundCount", spaceshipClickSound.length);
			}
			
			// The amount shown is energyPerClick times the bonus factor; for example, 10 times 1.5
			// gives 15.
			mainClickListener.SpawnPlainEnergyText(spaceshipPositions, Singleton<EnergyManager>.Instance.energyPerClick * energyBonusFactor, energyTextSpawnOffsetTop, energyTextSpawnOffsetBottom);
		}
	}
	
	private void DecrementSoundCount () {
		soundsCurrentlyActive--;
	}	

	private void PlayShipsAnimations (float rate) {
		foreach (SpaceshipController s in controllers) {
			s.PlayOnClickAnimation(rate);
		}
	}

	#region IBackgroundElement implementation
	public void AffectByClickRate(float clickRate) {
		PlayShipsAnimations(clickRate);
	}
	#endregion

	public bool IsActive () {
		// Reports inactive only when no controller array is assigned.
		if (controllers == null)
			return false;
		
		return true;
	}
}
