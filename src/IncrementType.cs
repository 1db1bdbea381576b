/// <summary>
/// How increments combine: none, sum, multiply, or extend duration.
/// </summary>
public enum IncrementType {
    None,
    Sum,
    Multiply,
    ExtendDuration
}
