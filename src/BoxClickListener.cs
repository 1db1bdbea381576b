/*
 * Turns a clickable box into the trigger for a lottery. On a press it spawns a particle effect,
 * plays a sound, hides the box and turns off its collider, and blocks the controller's lottery
 * window. After a delay it starts the lottery and destroys the box. Presses are ignored while any
 * menu bar button is active or after ForceOff. The open-menu count is copied in Start from the
 * hamster ClickListener and then kept current by the mediator events.
 */
using System;
using UnityEngine;

public class BoxClickListener : MonoBehaviour, IDeactivatable,IMenuBarListener {

    public LotteryController controller;

    public GameObject openingParticleEffect;
    public Vector3 offsetOfParticles;
    public AudioClip clickSound;

    /// <summary>
    /// Seconds between the click and LotteryStart, passed straight to Invoke.
    /// </summary>
    public float clickBoxToStartLotteryDelay = 0.5f;

	private MeshRenderer	mrenderer;
	private BoxCollider		bcollider;

	private bool 			forcedOff;
    private int             activeMenuMessages;

    void Awake() {
        Singleton<MenuBarButtonMediator>.Instance.AddObserver(this);

        Singleton<MenuBarButtonMediator>.Instance
            .SubscribeForAllButtonsActiveEvent(OnMenuActivation);
        Singleton<MenuBarButtonMediator>.Instance
            .SubscribeForAllButtonsInactiveEvent(OnMenuDeactivation);

     
        mrenderer = GetComponent<MeshRenderer>();
        bcollider = GetComponent<BoxCollider>();
    }

    void Start () {
        Singleton<Deactivator>.Instance.SignUp(this);

        // Copies the hamster listener's open-menu count, so that menus opened before this box
        // existed still block presses.
        activeMenuMessages = GameObject.FindGameObjectWithTag("HamsterCL").GetComponent<ClickListener>().GetAMMValue();

        if (controller == null){
            controller = GameObject.FindGameObjectWithTag("MainController").GetComponent<LotteryController>();
        }
    }

	void Update () {
        
    }

    private void OnPress(bool isPressed) {
        if (activeMenuMessages != 0 || forcedOff) { return; }

        // Only the press-down edge opens the box; the release call is ignored.
        if (isPressed) {
            BoxClicked();
        }
    }

	private void BoxClicked() {
		Instantiate(openingParticleEffect, transform.localPosition + offsetOfParticles, Quaternion.identity);
	    Singleton<SoundSetting>.Instance.PlaySound(clickSound);
		// Hiding the renderer and collider at once keeps the box from being pressed again during
		// the delay, before it is destroyed.
		mrenderer.enabled = false;
        bcollider.enabled = false;
        controller.BlockAsLotteryWindow();
        // Invoked by name, so renaming LotteryStart silently breaks the lottery start.
        Invoke("LotteryStart", clickBoxToStartLotteryDelay);
	}

    void LotteryStart() {
        controller.StartLottery();
        Destroy(gameObject);
    }

    private void OnMenuActivation(MenuBarButton sender, EventArgs e) {
        activeMenuMessages++;
    }

    private void OnMenuDeactivation(MenuBarButton sender, EventArgs e) {
        activeMenuMessages--;
        // Clamped at zero because OnPress blocks on any non-zero count, so a negative count would
        // lock the box.
        if (activeMenuMessages < 0) { activeMenuMessages = 0; }
    }

    /// <summary>
    /// Wires buttons created after Awake to the same counter.
    /// </summary>
    public void NotifyOfCreation(MenuBarButton newButton) {
        newButton.ToggleActiveEvent += OnMenuActivation;
        newButton.ToggleInactiveEvent += OnMenuDeactivation;
    }

    public void ForceOn() {
        forcedOff = false;
    }

	public void ForceOff() {
        forcedOff = true;
    }
}
