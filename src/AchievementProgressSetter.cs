/// <summary>
/// Callback that receives a new progress value as a float.
/// </summary>
public delegate void AchievementProgressSetter(float prg);
