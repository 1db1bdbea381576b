/// <summary>
/// The box is identified only by an int id.
/// </summary>
public delegate void BoxOpenAction(int id);
