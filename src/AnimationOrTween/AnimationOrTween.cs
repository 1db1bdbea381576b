namespace AnimationOrTween
{
    /// <summary>
    /// Direction that the tween will take.
    /// </summary>

    public enum Direction
    {
        /// <summary>
        /// Reverse and Forward have opposite signs, with Toggle at zero between them.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// What to do if the tween's state doesn't match the critia provided.
    /// </summary>

    public enum EnableCondition
    {
        /// <summary>
        /// DoNothing is first, so it is the default value of an unassigned EnableCondition.
        /// </summary>
        DoNothing,
        EnableThenPlay,
    }

    /// <summary>
    /// What to do with the target game objects after the tween completes.
    /// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// These values use the same signs as Direction: -1 goes with Reverse and 1 with Forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
} // namespace AnimationOrTween
