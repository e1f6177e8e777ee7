using System;

namespace PriveLio.Promotion
{
    /// <summary>
    /// One ad the configuration orders: its network, its type, its placements and its unit id.
    /// </summary>
    public class Order
    {
        public string adNetwork;
        public AdManager.AdType adType;
        public string[] placementID;
        public string primaryKey;

        /// <summary>
        /// The type is read from its name in any case ("video", "VIDEO").
        /// </summary>
        public Order(string adNetwork, string adType, string[] placementID, string primaryKey)
        {
            this.adNetwork = adNetwork;
            this.adType = (AdManager.AdType)Enum.Parse(typeof(AdManager.AdType), adType, true);
            this.placementID = placementID;
            this.primaryKey = primaryKey;
        }
    }
}
