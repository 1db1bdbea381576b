/// <summary>
/// Interface declaring a single parameterless method named Dummy.
/// </summary>
public interface ITest {

	void Dummy();

}
