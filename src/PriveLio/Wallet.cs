/*
 * Keeps each item's count in PlayerPrefs under "item_" plus its name; Gain adds a signed amount,
 * logs it and passes the callback the new total with the change. Save writes PlayerPrefs to disk.
 */
using UnityEngine;

namespace PriveLio
{
    /// <summary>
    /// The player's items (coins and the like), kept in PlayerPrefs; a negative gain spends.
    /// </summary>
    public static class Wallet
    {
        public static System.Action<InventoryItem, int> itemChangedCallback;

        public static int GetItemCount(string name)
        {
            return PlayerPrefs.GetInt("item_" + name, 0);
        }

        public static void Gain(string name, int count)
        {
            Gain(name, count, null);
        }

        public static void Gain(string name, int count, string reason)
        {
            // Holding 10 coins, Gain("coin", -3) stores 7 and calls back with (7, -3).
            InventoryItem item = new InventoryItem(name, GetItemCount(name) + count);
            PlayerPrefs.SetInt("item_" + name, item.count);
            // The change is logged as +5, -3 or 0.
            Debug.Log(string.Format("Wallet: {0} {1:+#;-#;0} ({2}) = {3}", name, count, reason, item.count));

            if (itemChangedCallback != null)
            {
                itemChangedCallback(item, count);
            }
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
