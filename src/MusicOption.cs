/// <summary>
/// Music toggle backed by the SoundSetting singleton, which holds the real state.
/// </summary>
public class MusicOption : IOption {
		public event OptionSwitchedEventHandler OptionSwitched;

		public void SwitchOption() {
			SwitchOption(!Singleton<SoundSetting>.Instance.MusicOn);
		}

		public void SwitchOption(bool targetOption) {
			Singleton<SoundSetting>.Instance.MusicOn = targetOption;
			if(OptionSwitched != null)
				OptionSwitched();
		}

		public bool IsOptionOn() {
			return Singleton<SoundSetting>.Instance.MusicOn;
		}
}
