/// <summary>
/// Something whose state can be forced off or on from outside.
/// </summary>
public interface IDeactivatable {
	void ForceOff();
	void ForceOn();
}
