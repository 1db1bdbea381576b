/*
 * Handles taps on the hamster wheel. Each frame, unless it is forced off, a menu is open or super
 * mode is active, it raycasts every new touch. A hit on the wheel object adds click energy, raises
 * OnHamsterClickEvent and spawns an energy burst. Other components register clicks through
 * RegisterExternalClick, which honours forced-off and open menus but not super mode. Open menus
 * are counted through the toggle events of each MenuBarButton the mediator announces. The burst
 * method is picked once in Start from bubbleSpawnType.
 */
using UnityEngine;

public class ClickListener : MonoBehaviour, IDeactivatable, IMenuBarListener {
	
	public EnergyOnClickEmitter	energyParticleEmitter;
	
	public GameObject			hwheelGo;

    public enum EnergyBubbleGenType {
        ClickPosition,
        Field
    }
    public EnergyBubbleGenType bubbleSpawnType;

    /// <summary>
    /// Both burst styles share this signature: the hit point and this listener's local position.
    /// </summary>
    private delegate void EnergyBubbleSpawner(Vector3 a, Vector3 b);
    EnergyBubbleSpawner SpawnEnergyBubble;

	private bool forcedOff;

	public SuperModeToggle smt;
    private int activeMenuMessages;

    public delegate void OnHamsterClickHandler();
    public event OnHamsterClickHandler OnHamsterClickEvent;

    void Awake() {
        Singleton<MenuBarButtonMediator>.Instance
            .AddObserver(this);

		forcedOff = false;
    }

    void Start () {
        Singleton<Deactivator>.Instance.SignUp(this);

        AssignEnergyBubbleSpawnMethod();
    }
	
	void Update () {
		if (forcedOff) { return; }

        // Open menus and super mode both suppress touch clicks, so only external clicks can add
        // energy while super mode runs.
        if (activeMenuMessages != 0 || smt.IsSuperModeActive) { return; }
	
		ListenToSelfGameObject();
    }

    void ListenToSelfGameObject(){
		int count = Input.touchCount;
		
		for(int i=0 ; i<count ; ++i){
			Touch curTouch = Input.GetTouch(i);
			if(curTouch.phase == TouchPhase.Began){
				// A zero-direction raycast acts as a point test at the touch's world position.
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(curTouch.position),Vector2.zero);
				if( hit.collider != null && 
				   hit.collider.gameObject == hwheelGo.gameObject){
					RegisterClick();
                    SpawnEnergyBubble(hit.point, transform.localPosition);
				}
			}
		} // end for loop
    }

    public void RegisterExternalClick () {
        if (forcedOff) { return; }
        if (activeMenuMessages != 0) { return; }
		RegisterClick();
    }

    public void SpawnPlainEnergyText(Vector3 topPoint, Vector3 bottomPoint, float value) {
        energyParticleEmitter.PlainTextIn(topPoint, bottomPoint, value);
    }

    /// <summary>
    /// Splits value evenly: 9 across 3 points gives 3 each. A point gets a random offset between
    /// offsetBottom and offsetTop on each axis only when both offset arrays cover its index;
    /// otherwise the text appears exactly on the point.
    /// </summary>
    public void SpawnPlainEnergyText(Vector3[] targetPoints, float value, Vector3[] offsetTop, Vector3[] offsetBottom) {
        Vector3 spawnPoint;
        for (int i = 0; i < targetPoints.Length; i++) {
            spawnPoint = targetPoints[i];
            if (i < offsetTop.Length && i < offsetBottom.Length) {
                spawnPoint += new Vector3(
                    Random.Range(offsetBottom[i].x, offsetTop[i].x),
                    Random.Range(offsetBottom[i].y, offsetTop[i].y),
                    Random.Range(offsetBottom[i].z, offsetTop[i].z)
                );
            }
            energyParticleEmitter.PlainTextAt(spawnPoint, value / (float)targetPoints.Length);
        }
    }

    /// <summary>
    /// Returns false when the click is rejected, so the caller can tell whether energy was added.
    /// </summary>
    public bool RegisterExternalClick(float onClickEnergyFactor) {
        if (forcedOff) { return false; }
        if (activeMenuMessages != 0) { return false; }
        RegisterClick(onClickEnergyFactor);
        return true;
    }

	private void RegisterClick() {
        Singleton<EnergyManager>.Instance.AddEnergyOnClick();
        FireClickEvent();
	}

    private void RegisterClick(float onClickEnergyFactor) {
        Singleton<EnergyManager>.Instance.AddEnergyOnClick(onClickEnergyFactor);
        FireClickEvent();
    }

    public void NotifyOfCreation(MenuBarButton newButton) {
        newButton.ToggleActiveEvent += OnMenuActivation;
        newButton.ToggleInactiveEvent += OnMenuDeactivation;
    }

    private void OnMenuActivation(MenuBarButton sender, System.EventArgs e) {
        activeMenuMessages++;
    }

    private void OnMenuDeactivation(MenuBarButton sender, System.EventArgs e) {
        activeMenuMessages--;
    }

	public void ForceOn() {
        forcedOff = false;
	}

	public void ForceOff() {
        forcedOff = true;
	}


    /// <summary>
    /// Exposes the open-menu count, so that listeners created later can start in step, as
    /// BoxClickListener does.
    /// </summary>
    public int GetAMMValue() {
        return activeMenuMessages;
    }

    private void FireClickEvent() {
        // With no subscribers the event is null, so it is raised only when someone listens.
        if (OnHamsterClickEvent != null) {
            OnHamsterClickEvent();
        }
    }

    private void AssignEnergyBubbleSpawnMethod() {
        // Assigned in Start, so SpawnEnergyBubble is ready before the first Update that can call
        // it.
        switch (bubbleSpawnType) {
            case EnergyBubbleGenType.ClickPosition:
                SpawnEnergyBubble = energyParticleEmitter.EnergyBurstAt;
                break;
            case EnergyBubbleGenType.Field:
                SpawnEnergyBubble = energyParticleEmitter.EnergyBurstAround;
                break;
            default:
                break;
        }
    }
}
