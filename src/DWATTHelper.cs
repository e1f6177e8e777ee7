/*
 * Turns each analytics call into one custom event: every logEvent overload packs its arguments
 * into a new string dictionary under fixed keys. It hands that dictionary to Send, with the id or
 * category as the event name, and Send passes both to Wb.TjManager.Instance.TJCustomEvent.
 */
using System.Collections.Generic;

/// <summary>
/// Sends the game's own analytics events on to the analytics SDK.
/// </summary>
public static class DWATTHelper
{
    /// <summary>
    /// The two-argument form puts the text under the single key "value"; the three-argument form
    /// adds "label".
    /// </summary>
    public static void logEvent(string id, string value)
    {
        Send(id, new Dictionary<string, string> { { "value", value } });
    }

    public static void logEvent(string id, string label, string value)
    {
        Send(id, new Dictionary<string, string> { { "label", label }, { "value", value } });
    }

    /// <summary>
    /// level and value become text through ToString in the current culture, so 2.5f reads "2.5"
    /// under the invariant culture but "2,5" under one that uses a decimal comma.
    /// </summary>
    public static void logEvent(string category, string action, string label, int level, float value)
    {
        Send(category, new Dictionary<string, string> {
            { "action", action }, { "label", label }, { "level", level.ToString() }, { "value", value.ToString() } });
    }

    public static void logEvent(string category, string action, string zone, string network, PriveLio.Promotion.AdManager.AdType adType)
    {
        Send(category, new Dictionary<string, string> {
            { "action", action }, { "zone", zone }, { "network", network }, { "adType", adType.ToString() } });
    }

    public static void logEvent(string category, string action, string zone, string network, PriveLio.Promotion.AdManager.AdType adType, float value)
    {
        Send(category, new Dictionary<string, string> {
            { "action", action }, { "zone", zone }, { "network", network }, { "adType", adType.ToString() }, { "value", value.ToString() } });
    }

    private static void Send(string id, Dictionary<string, string> attributes)
    {
        Wb.TjManager.Instance.TJCustomEvent(id, attributes);
    }
}
