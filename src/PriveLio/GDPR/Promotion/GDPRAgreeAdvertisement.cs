/*
 * Passes the user's ad consent choice to the Google Mobile Ads SDK as user settings: consent is
 * marked available, and "gdpr" is "1" when agreed, otherwise "0".
 */
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
namespace PriveLio.GDPR.Promotion
{
    public static class GDPRAgreeAdvertisement
    {
        public static void ConsentAgree(bool isAgreed)
        {
            Debug.Log("PriveLio.GDPR.Promotion.GDPRAgreeAdvertisement::GDPRAgree : " + isAgreed);

            var userSet = new Dictionary<string, string>();
            userSet.Add("gdpr_consent_available", "true");
            userSet.Add("gdpr", isAgreed ? "1" : "0");
            MobileAds.SetUserSettings(userSet);
        }
    }
}
