namespace PriveLio
{
    /// <summary>
    /// One kind of item in the wallet and how many the player holds.
    /// </summary>
    public class InventoryItem
    {
        public string name;
        public int count;

        public InventoryItem(string name, int count)
        {
            this.name = name;
            this.count = count;
        }
    }
}
