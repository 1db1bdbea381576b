/*
 * Implements IOption over the global sound setting. Both switch methods change the sound state and
 * then raise OptionSwitched. IsOptionOn reads the current sound flag.
 */
using UnityEngine;

public class SoundOption : IOption {
		public event OptionSwitchedEventHandler OptionSwitched;

		public void SwitchOption() {
			Singleton<SoundSetting>.Instance.SwitchSoundState();
			FireOptionSwitchedEvent();
		}

		/// <summary>
		/// Sets the sound to the given state rather than toggling it.
		/// </summary>
		public void SwitchOption(bool targetOption) {
			Singleton<SoundSetting>.Instance.SwitchSoundState (targetOption);
			FireOptionSwitchedEvent();
		}

		public bool IsOptionOn() {
			return Singleton<SoundSetting>.Instance.SoundOn;
		}

		void FireOptionSwitchedEvent() {
			// With no subscribers, the event is skipped.
			if(OptionSwitched != null)
				OptionSwitched();
		}
}
