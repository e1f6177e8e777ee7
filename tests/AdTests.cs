/*
 * Tests the ad layer: the ad configuration and its checks, when interstitials may show, the video
 * reward, the spotlight scene transition, cross-promotion views, consent passed to the ad SDK and
 * the HCP ad-config answer. Each test builds a fresh game through GameRun.Start in the
 * constructor, since xUnit makes a new class instance per test. Most tests then drive time with
 * Host.Frame or Host.Run and check counters or scene names.
 */
using System.Collections.Generic;
using System.Text.Json;
using GoogleMobileAds.Api;
using PriveLio.Promotion;
using UnityEngine;
using Xunit;

public class AdTests
{
    public AdTests()
    {
        GameRun.Start();
    }

    /// <summary>
    /// Opens level 0 of package 0 and backs out, so the interstitial check sees a leave from
    /// PlayScene. The last frame lets the change settle.
    /// </summary>
    private static void LeavePlayScene()
    {
        GameRun.Play(0, 0);
        Scene.Back(null);
        Host.Frame();
    }

    [Fact]
    public void ConfigurationReadsTheOrdersByTypeAndNetwork()
    {
        Configuration config = AdManager.Config;

        Assert.Equal("success", config.Validate());
        Assert.Equal("ca-app-pub-0000000000000000/0000000003", config.GetOrdersByFilter(AdManager.AdType.VIDEO, "admob")[0].primaryKey);
        Assert.Equal(new[] { "none" }, config.GetOrdersByFilter(AdManager.AdType.BANNER)[0].placementID);
        // A filter that matches no order gives null, not an empty list.
        Assert.Null(config.GetOrdersByFilter(AdManager.AdType.INTERSTITIAL, "other"));
    }

    [Theory]
    [InlineData("admob", true, "success")]
    [InlineData("other", true, "Error: admob is not exist!")]
    [InlineData("admob", false, "Error: zoneList is null")]
    public void ValidateWantsEveryOrderOnAdMobAndTheZones(string videoNetwork, bool zones, string expected)
    {
        // One interstitial order is on admob and one video order's network comes from the case. A
        // video on "other" fails the admob check, and with zones left null Validate reports the
        // missing zone list instead.
        Configuration config = Configuration.LoadFromJson("{\"order\":[" +
            "{\"adNetwork\":\"admob\",\"adType\":\"interstitial\",\"placementID\":[\"a\"],\"primaryKey\":\"i\"}," +
            "{\"adNetwork\":\"" + videoNetwork + "\",\"adType\":\"VIDEO\",\"placementID\":[\"b\",\"c\"],\"primaryKey\":\"v\"}]}");
        config.zoneList = zones ? new List<InterstitialZone>() : null;

        Assert.Equal(expected, config.Validate());
    }

    [Theory]
    [InlineData("PlayScene", false, true)]
    [InlineData("PlayScene", true, false)]
    [InlineData("MainScene", true, true)]
    [InlineData("MainScene", false, false)]
    [InlineData("StorePopup", false, false)]
    public void InterstitialZoneMatchesTheSceneAndTheWayInOrOut(string scene, bool isEnter, bool matches)
    {
        // Run 121 seconds first, then check each case. PlayScene matches only on the way out,
        // MainScene only on the way in, and StorePopup never.
        Host.Run(121);

        Assert.Equal(matches, AdManager.IsPossibleToShowInterstitial(scene, isEnter));
    }

    [Fact]
    public void LeavingTheBoardShowsAnInterstitialOnlyOutsideTheSkipWindowAndInterval()
    {
        // Right after start a leave shows nothing. After 61 seconds a 30-second skip still blocks
        // it, and 30 seconds on one shows and lands on MainScene. An immediate second leave then
        // shows nothing.
        int shown = Ad.Shown.Count;
        LeavePlayScene();
        Assert.Equal(shown, Ad.Shown.Count);

        Host.Run(61);
        AdManager.SkipInterstitial(30);
        LeavePlayScene();
        Assert.Equal(shown, Ad.Shown.Count);

        Host.Run(30);
        LeavePlayScene();
        Assert.Equal(shown + 1, Ad.Shown.Count);
        Assert.Equal("MainScene", Scene.CurrentScene().name);

        LeavePlayScene();
        Assert.Equal(shown + 1, Ad.Shown.Count);
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void VideoPaysOnlyWhenWatchedToTheEnd(bool closedEarly, bool paid)
    {
        Assert.True(AdManager.IsPossibleToShowVideo());
        bool? watched = null;

        AdManager.ShowVideo("videoReward", (success) => watched = success, 0);
        // Closing before the frame ends the video unwatched, so the callback gets false. Either
        // way audio is unpaused and another video can be shown a frame later.
        if (closedEarly)
        {
            RewardBasedVideoAd.Instance.CloseEarly();
        }
        Host.Frame();

        Assert.Equal(paid, watched);
        Assert.False(AudioListener.pause);
        Host.Frame();
        Assert.True(AdManager.IsPossibleToShowVideo());
    }

    [Fact]
    public void SpotlightTransitionLocksInputAndChangesTheSceneUnderTheOverlay()
    {
        Scene.ChangeTo("PlayScene", new object[] { 0, 0, false }, new HexagonSpotlightTransition());

        Assert.NotNull(Scene.LockMessage);
        Assert.NotNull(GameObject.Find("HexagonSpotlight"));
        Assert.Equal("MainScene", Scene.CurrentScene().name);
        // At 0.4 seconds the scene has already changed under the overlay, but input stays locked
        // until the full second has passed and the overlay is gone.
        Host.Run(0.4f);
        Assert.Equal("PlayScene", Scene.CurrentScene().name);
        Assert.NotNull(Scene.LockMessage);
        Host.Run(0.6f);
        Assert.Null(Scene.LockMessage);
        Assert.Null(GameObject.Find("HexagonSpotlight"));
    }

    [Theory]
    [InlineData(0f, true)]
    [InlineData(2.8f, false)]
    public void LineupFrameRecordsAViewOnlyWhenAllOfItIsOnScreen(float x, bool viewed)
    {
        GameObject frame = Host.Build("CP_FrameLineup");
        // A 1 by 1 frame at x 0 is all on screen and records a view. At x 2.8 it is not, so
        // IsImpressed stays false.
        frame.GetComponent<RectTransform>().sizeDelta = new Vector2(1f, 1f);
        frame.transform.position = new Vector3(x, 0f, 0f);
        CrossPromotion promotion = new CrossPromotion(new CrossPromotionInfo { repo_id = "other-game" });
        frame.GetComponent<CP_FrameLineup>().CurCP = promotion;

        Host.Frame();

        Assert.Equal(viewed, promotion.IsImpressed);
    }

    [Theory]
    [InlineData(true, "1")]
    [InlineData(false, "0")]
    public void ConsentReachesTheAdSdk(bool agreed, string gdpr)
    {
        PriveLio.GDPR.Promotion.GDPRAgreeAdvertisement.ConsentAgree(agreed);

        // Consent is stored as the string "1" or "0" under the "gdpr" key.
        Assert.Equal(gdpr, MobileAds.UserSettings["gdpr"]);
    }

    [Fact]
    public void HcpAdConfigAnswersTheConfigAndItsZonesOnOneLine()
    {
        string answer = new HCP.Requests.GetAdConfig(new HCP.SimpleJSON.JSONClass()).Process().ToString();

        Assert.DoesNotContain("\n", answer);
        JsonElement root = JsonDocument.Parse(answer).RootElement;
        Assert.Equal("VIDEO", root.GetProperty("config").GetProperty("order")[2].GetProperty("adType").GetString());
        Assert.Equal("PlayScene", root.GetProperty("zoneList")[0].GetProperty("Name").GetString());
        // The config answer must be one line whose third order is VIDEO and whose first zone is
        // PlayScene. The zone request on its own answers an empty string.
        Assert.Equal("", new HCP.Requests.GetInterstitialZones(new HCP.SimpleJSON.JSONClass()).Process().ToString());
    }
}
