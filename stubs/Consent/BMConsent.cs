// Stand-in for the consent SDK's BMConsent (outside code): records that the ads opt-out setting was shown.
namespace TorroriaTools.Consent
{
    public static class BMConsent
    {
        /// <summary>How many times the ads opt-out setting was shown.</summary>
        public static int OptOutAdsSettingShown;

        public static void ShowOptOutAdsSetting(System.Action onClosed)
        {
            OptOutAdsSettingShown++;
            UnityEngine.Debug.Log("BMConsent.ShowOptOutAdsSetting");
        }
    }
}
