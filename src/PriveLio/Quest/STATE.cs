namespace PriveLio.Quest
{
    /// <summary>
    /// A quest's progress, in the order it only moves forward.
    /// </summary>
    public enum STATE
    {
        NONE,
        ACHIEVED,
        REWARDED
    }
}
