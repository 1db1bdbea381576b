namespace FyberPlugin
{
    /// <summary>
    /// Orientation values numbered zero to three, with unknown declared last.
    /// </summary>
    public enum UserSexualOrientation
    {
        straight,
        bisexual,
        gay,
        unknown
    }
}
