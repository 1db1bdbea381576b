using UnityEngine;

/// <summary>
/// Sits on an option row beside its OptionsController and keeps the row's buttons in step with the
/// option: only the button that changes the state is enabled, On while it is off, Off while it is on.
/// </summary>
public class OptionButtonsObserver : MonoBehaviour, IOptionObserver
{
	private OptionsController options;

	void Start()
	{
		options = GetComponent<OptionsController>();
		options.Subscribe(this);
	}

	public void Initialize(bool whichState)
	{
		Notify(whichState);
	}

	public void Notify(bool whichState)
	{
		options.onButtonScript.isEnabled = !whichState;
		options.offButtonScript.isEnabled = whichState;
	}
}
