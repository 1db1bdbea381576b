/*
 * Binds a UI option switch to one concrete option object chosen by the serialized optionType, and
 * relays that option's switch events to observers as an on/off state. Awake builds the option
 * once, and later SelectOptionType calls leave it alone unless forceReselect is set. SwitchOption
 * plays a click and toggles the option, the option raises OptionSwitched, and
 * FireOptionSwitchedEvent reads the new state and passes it to every subscribed observer.
 * Initialize matters only for the GSConnection type, where it starts the connection.
 */
using UnityEngine;

public class OptionsController : MonoBehaviour, IOptionController {
	public enum OptionType {
		Sound,
		Music,
		GSConnection,
		Notifications
	}

	public event OptionSwitched OnOptionSwitched;

	IOption controlledOption;
	
	public OptionType optionType;
	public AudioClip clickSound;
	public UIButton onButtonScript, offButtonScript;
	public LocalNotificationController localNotificationsController;
	private bool state;

	void Awake() {
		SelectOptionType(optionType, false);
	}
	
	// Use this for initialization
	void Start () {
	}

	public void SelectOptionType(OptionType opt, bool forceReselect = false) {
		// A repeat call without forceReselect keeps the existing option, so the one made in Awake
		// survives later calls.
		if(controlledOption != null && !forceReselect) return;

		switch(opt) {
		case OptionType.Sound:
			controlledOption = new SoundOption ();
			break;
		case OptionType.Music:
			controlledOption = new MusicOption ();
			break;
		case OptionType.GSConnection:
			// Unlike the other types, this option is a component added to this GameObject, and it
			// hides whichever of the two buttons does not apply.
			controlledOption = gameObject.AddComponent <GSConnectOption>();
			(controlledOption as GSConnectOption).Initialize();
			(controlledOption as GSConnectOption).DisableRedundantButton(onButtonScript, offButtonScript);
			break;
		case OptionType.Notifications:
			// A window loaded at runtime has no inspector link to the scene's controller.
			controlledOption = new NotificationsOption ( localNotificationsController != null ? localNotificationsController : FindObjectOfType<LocalNotificationController>() );
			break;
		}
		
		// Runs for every newly built option, so a forced reselect wires the new instance as well.
		controlledOption.OptionSwitched += FireOptionSwitchedEvent;
	}

	private void FireOptionSwitchedEvent() {
		// With no subscribers the option state is not read, and the cached state field is left
		// unchanged.
		if(OnOptionSwitched != null) {
			state = controlledOption.IsOptionOn();
			OnOptionSwitched(state);
		}
	}
	
	public void SwitchOption() {
		Singleton<SoundSetting>.Instance.PlaySound(clickSound);
		controlledOption.SwitchOption();
	}
	
	public void Subscribe(IOptionObserver obs) {
		// The observer first receives the current state, so it is correct before any switch
		// happens.
		obs.Initialize(controlledOption.IsOptionOn());
		OnOptionSwitched += obs.Notify;
	}

	/// <summary>
	/// Does nothing for option types other than GSConnection; the null check builds the option if
	/// Awake has not run yet.
	/// </summary>
	public void Initialize() {
		if(optionType == OptionType.GSConnection) {
			if(controlledOption == null)
				SelectOptionType( optionType );

			(controlledOption as GSConnectOption).StartConnection();
		}
	}
}
