/// <summary>
/// Stateful background element that reacts to a supplied click rate.
/// </summary>
public interface IBackgroundElement : IStateful {
	void AffectByClickRate(float clickRate);
}
