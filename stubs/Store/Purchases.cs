// Stand-in for the PriveLio store SDK's billing of one-time purchases (outside code): nothing is ever paid, so nothing is bought or restored.
using System;
using System.Collections.Generic;

namespace PriveLio
{
    public partial class Store
    {
        public partial class Biller
        {
            /// <summary>Price IDs asked with BuyNonConsumable, oldest first.</summary>
            public static readonly List<string> NonConsumablesAsked = new List<string>();
            /// <summary>How many times a restore was asked.</summary>
            public static int RestoreCount;

            /// <summary>Asks to buy a one-time item; onDone gets false (unpaid).</summary>
            public void BuyNonConsumable(string priceId, Action<bool> onDone)
            {
                NonConsumablesAsked.Add(priceId);
                UnityEngine.Debug.Log("Store.UncleBill.BuyNonConsumable " + priceId + " -> unpaid");
                onDone?.Invoke(false);
            }

            /// <summary>Asks to restore earlier purchases; there are none.</summary>
            public void RestorePurchases()
            {
                RestoreCount++;
                UnityEngine.Debug.Log("Store.UncleBill.RestorePurchases -> nothing to restore");
            }
        }
    }
}
