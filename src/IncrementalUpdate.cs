/*
 * Decides whether the feature under the given id is on for this device. The first call stores an
 * activation date in PlayerPrefs. That date is today when the "installed" date is today or the key
 * is missing, and otherwise today plus a per-device offset from GetSeedIdx. Every call returns
 * true once the UTC date reaches the stored date.
 */
using System;
using System.Text;
using UnityEngine;
using PriveLio.Diagnostics;

public static class IncrementalUpdate
{
    public static bool IsActive(string id,int days)
    {
        if(!PlayerPrefs.HasKey(id))
        {
            bool isNewInstall = false;
            if(PlayerPrefs.HasKey("installed"))
            {
                isNewInstall = (System.DateTime.Parse(PlayerPrefs.GetString("installed")).Date - DateTime.UtcNow.Date).TotalDays == 0;
            }
            else
            {
                isNewInstall = true;
            }
            
            // UTC, as the date it is compared with below.
            System.DateTime now = System.DateTime.UtcNow;
            if(isNewInstall)
            {
                PlayerPrefs.SetString(id, now.ToString());
            }
            else
            {
                int slotIdx = GetSeedIdx(days);
                PlayerPrefs.SetString(id, now.AddDays((double)slotIdx).ToString());
            }
        }

        TimeSpan timeElapsed = System.DateTime.Parse(PlayerPrefs.GetString(id)).Date - DateTime.UtcNow.Date;
        int diff = (int)timeElapsed.TotalDays;
        if (diff <= 0)
        {
            return true;
        }

        return false;
    }

    static int GetSeedIdx(int days)
    {
        string seed = PriveLio.Profile.ADID;
        byte[] asciiBytes = ASCIIEncoding.ASCII.GetBytes(seed);

        int adIdInt = 0;
        foreach(byte b in asciiBytes)
            adIdInt += (int)b;

        // Sums the ADID's ASCII bytes and takes the remainder, giving 0 to days - 1, so days must
        // be above zero. A sum of 1234 with days 7 gives 2.
        return adIdInt % days;
    }
}
