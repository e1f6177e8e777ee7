/// <summary>
/// Small helpers shared by the scenes and popups.
/// </summary>
public static class CommonFunc
{
    /// <summary>
    /// Asks billing to buy the removal of ads; onDone gets whether it was bought.
    /// </summary>
    public static void RemoveAd(System.Action<bool> onDone)
    {
        PriveLio.Store.UncleBill.BuyNonConsumable("remove_ads", onDone);
    }

    /// <summary>
    /// Asks billing to restore the purchases made earlier.
    /// </summary>
    public static void RestorePurchase()
    {
        PriveLio.Store.UncleBill.RestorePurchases();
    }

    /// <summary>
    /// Whole minutes and seconds, e.g. 83.7 gives "01:23".
    /// </summary>
    public static string FloatToTimeFormat(float seconds)
    {
        int total = (int)seconds;
        return string.Format("{0:D2}:{1:D2}", total / 60, total % 60);
    }
}
