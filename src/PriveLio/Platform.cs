namespace PriveLio
{
    /// <summary>
    /// Facts about where the game runs.
    /// </summary>
    public static class Platform
    {
        /// <summary>
        /// Whether the player is in the EU, where the ads consent row is offered; off unless set.
        /// </summary>
        public static bool isEU;

        public static bool IsEU()
        {
            return isEU;
        }
    }
}
