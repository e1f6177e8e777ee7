namespace PriveLio
{
    /// <summary>
    /// The game's shared services, registered by their owners as they start.
    /// </summary>
    public class Context
    {
        /// <summary>
        /// The social platform, set when it wakes.
        /// </summary>
        public static SocialPlatformContext SocialPlatformBase;

        public static readonly Promotion.AdManager AdManager = new Promotion.AdManager();

        /// <summary>
        /// The shop items the store sells, by ID.
        /// </summary>
        public static readonly Shop UncleBill = new Shop();
    }
}
