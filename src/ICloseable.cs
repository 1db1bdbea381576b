/// <summary>
/// Stateful element that can be force-closed, returning a bool from that call.
/// </summary>
public interface ICloseable : IStateful {
	bool ForceClose();
	bool IsActive();
}
