/// <summary>
/// Small helpers shared by the scenes and popups.
/// </summary>
public static class CommonFunc
{
    /// <summary>
    /// Whole minutes and seconds, e.g. 83.7 gives "01:23".
    /// </summary>
    public static string FloatToTimeFormat(float seconds)
    {
        int total = (int)seconds;
        return string.Format("{0:D2}:{1:D2}", total / 60, total % 60);
    }
}
