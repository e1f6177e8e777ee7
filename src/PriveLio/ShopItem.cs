namespace PriveLio
{
    /// <summary>
    /// A thing sold in the store: bought from billing under its price ID, once (a bundle) or again
    /// and again (consumable coins), and paid out as the items of its rewards.
    /// </summary>
    public class ShopItem
    {
        public class Reward
        {
            public string itemId;
            public int count;
        }

        public string id;
        public bool consumable;
        public Reward[] rewards;

        /// <summary>
        /// The ID billing sells it under: the shop item's own ID.
        /// </summary>
        public string GetPriceID()
        {
            return id;
        }
    }
}
