/// <summary>
/// Signs up deactivatables and handles requests to disable or enable them.
/// </summary>
public interface IDeactivator {
	void ProcessDisableRequest(IDeactivatable deactivatable);
	void ProcessEnableRequest(IDeactivatable deactivatable);
	void SignUp(IDeactivatable deactivatable);
}
