// Stand-in for the PriveLio store SDK (outside code): UncleBill opens the platform's store page; billing comes later.
namespace PriveLio
{
    public partial class Store
    {
        public static readonly Biller UncleBill = new Biller();

        public partial class Biller
        {
            /// <summary>How many times the store page was opened.</summary>
            public static int OpenStoreCount;

            public void OpenStore()
            {
                OpenStoreCount++;
                UnityEngine.Debug.Log("Store.UncleBill.OpenStore");
            }
        }
    }
}
