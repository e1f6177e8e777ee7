using System;
using System.Globalization;

/// <summary>
/// Small helpers shared by the scenes and popups.
/// </summary>
public static class CommonFunc
{
    /// <summary>
    /// A fixed day in place of the clock's (tests); null follows the clock.
    /// </summary>
    public static DateTime? FixedToday;

    /// <summary>
    /// Midnight today.
    /// </summary>
    public static DateTime Today
    {
        get { return FixedToday ?? DateTime.Today; }
    }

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

    /// <summary>
    /// The first day of the month of daily pack (page) <paramref name="page"/>, from its name "yyyy-MM".
    /// </summary>
    public static DateTime GetDailyMonth(int page)
    {
        return DateTime.ParseExact(DataContainer<Data.Root>.Data.dailyPacks[page].name, "yyyy-MM", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The daily pack of the date's month: the packs follow one a month from the first.
    /// </summary>
    public static int GetDailyIndexByDate(DateTime date)
    {
        DateTime first = GetDailyMonth(0);
        return (date.Year - first.Year) * 12 + date.Month - first.Month;
    }

    /// <summary>
    /// The daily pack of this month.
    /// </summary>
    public static int GetCurrentDailyMonth()
    {
        return GetDailyIndexByDate(Today);
    }
}
