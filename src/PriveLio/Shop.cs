using System.Text.Json;
using UnityEngine;

namespace PriveLio
{
    /// <summary>
    /// The store's catalogue: the shop items listed in Resources/ShopItems, found by ID.
    /// </summary>
    public class Shop
    {
        private ShopItem[] items;

        /// <summary>
        /// Null for an ID the catalogue does not list.
        /// </summary>
        public ShopItem GetShopItemByID(string id)
        {
            if (items == null)
            {
                TextAsset asset = Resources.Load<TextAsset>("ShopItems");
                items = JsonSerializer.Deserialize<ShopItem[]>(asset.text, new JsonSerializerOptions { IncludeFields = true });
            }
            return System.Array.Find(items, item => item.id == id);
        }
    }
}
