/// <summary>
/// Receives enhancement messages: incomplete with remaining time, or completed.
/// </summary>
public interface IEnhancementHost {
	void AcceptEnhancementIncompleteMessage(float timeRemainder);
	void AcceptEnhancementCompleteMessage();
}
