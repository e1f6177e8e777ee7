namespace PriveLio
{
    /// <summary>
    /// The game's shared services, registered by their owners as they start.
    /// </summary>
    public class Context
    {
        // ---- the social platform (issue 9) ----
        public static SocialPlatformContext SocialPlatformBase;
        // ---- end of the social platform (issue 9) ----

        // ---- the ads (issue 7) ----
        public static readonly Promotion.AdManager AdManager = new Promotion.AdManager();
        // ---- end of the ads (issue 7) ----

        // ---- the store (issue 8) ----
        /// <summary>
        /// The shop items the store sells, by ID.
        /// </summary>
        public static readonly Shop UncleBill = new Shop();
        // ---- end of the store (issue 8) ----
    }
}
