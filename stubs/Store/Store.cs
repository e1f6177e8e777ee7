// Stand-in for the PriveLio store SDK (outside code): UncleBill opens the platform's store page and asks billing for a purchase, which goes unpaid unless a test's own call makes the next one pay.
namespace PriveLio
{
    public partial class Store
    {
        public static readonly Biller UncleBill = new Biller();

        public partial class Biller
        {
            /// <summary>How many times the store page was opened.</summary>
            public static int OpenStoreCount;

            /// <summary>The price IDs billing was asked for, in order.</summary>
            public static readonly System.Collections.Generic.List<string> Asked = new System.Collections.Generic.List<string>();

            private static bool payNext;

            public void OpenStore()
            {
                OpenStoreCount++;
                UnityEngine.Debug.Log("Store.UncleBill.OpenStore");
            }

            /// <summary>
            /// Makes the next purchase asked for paid (a test's own call).
            /// </summary>
            public static void PayNext(bool paid)
            {
                payNext = paid;
            }

            /// <summary>
            /// Answers whether the purchase was paid: no, unless PayNext(true) came first.
            /// </summary>
            public void AskForBuy(string priceId, bool consumable, System.Action<bool> callback)
            {
                bool paid = payNext;
                payNext = false;
                Asked.Add(priceId);
                UnityEngine.Debug.Log("Store.UncleBill.AskForBuy " + priceId + (paid ? ": paid" : ": not paid"));
                callback(paid);
            }
        }
    }
}
