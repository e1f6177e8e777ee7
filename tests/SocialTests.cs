/*
 * Checks the social layer: id-to-key lookups on a SocialPlatformContext built in code, Google Play
 * Games sign-in with its stats call, and Facebook posting driven by firing the manager's callbacks
 * by hand. Each test starts from GameRun.Start, and the sign-in test also restarts the run to see
 * the signed-in state carry over.
 */
using System.Linq;
using GooglePlayGames;
using PriveLio.SocialAPI;
using UnityEngine;
using Xunit;
using Achievement = SocialPlatformContext.SeAchievementDescription;
using Board = SocialPlatformContext.SeLeaderboard;

public class SocialTests
{
    public SocialTests()
    {
        GameRun.Start();
    }

    /// <summary>
    /// The context as the scene file sets it up: Play Games chosen, two achievements, two boards.
    /// </summary>
    private static SocialPlatformContext Context()
    {
        GameObject go = new GameObject("SocialPlatformContext");
        // The object stays inactive while the fields are set, so whatever the component does on
        // activation already sees the platform, achievements and boards.
        go.SetActive(false);
        SocialPlatformContext social = go.AddComponent<SocialPlatformContext>();
        social.platform = SocialPlatformContext.PlatformID.GooglePlayGames;
        social.achievements = new[] { new Achievement { id = "clear10", googleKey = "CgkA1" }, new Achievement { id = "stars100", googleKey = "CgkA2" } };
        social.leaderboards = new[] { new Board { id = "daily", googleKey = "CgkL1" }, new Board { id = "weekly", googleKey = "CgkL2" } };
        go.SetActive(true);
        return social;
    }

    [Theory]
    [InlineData("stars100", "CgkA2")]
    [InlineData("weekly", "CgkL2")]
    [InlineData("nothing", null)]
    public void IdsMapToServiceKeysBothWays(string id, string key)
    {
        SocialPlatformContext social = Context();

        Assert.Equal(key, social.GetSocialKey(id));
        // The reverse lookup turns a service key back into its id. In the unknown row, CgkX9, a
        // key that no entry has, must give null.
        Assert.Equal(key == null ? null : id, social.ToGooglePlayGamesID(key ?? "CgkX9"));
    }

    [Fact]
    public void UnknownIdsFindNoMetadata()
    {
        SocialPlatformContext social = Context();
        social.GetLeaderboards();

        Assert.Equal("stars100", social.GetAchievementDescription("stars100").id);
        Assert.Null(social.GetAchievementDescription("nothing"));
        Assert.Equal(1, social.GetBoardIndexByID("weekly"));
        // An unknown board id gives index 0, the same as the first board, while GetBoardByID
        // returns null for it.
        Assert.Equal(0, social.GetBoardIndexByID("nothing"));
        Assert.Null(social.GetBoardByID("nothing"));
    }

    [Fact]
    public void SignInSendsStatsAndIsSilentOnTheNextLaunch()
    {
        Assert.False(Social.localUser.authenticated);
        bool? signedIn = null;
        PriveLio.Context.SocialPlatformBase.Authenticate(ok => signedIn = ok);
        // One frame lets the sign-in callback run. The last recorded call is then a PLAYER_STAT
        // labelled with the signed-in user's id.
        Host.Frame();

        Assert.True(signedIn);
        Wb.TjManager.Call stat = Wb.TjManager.calls.Last();
        Assert.Equal("PLAYER_STAT", stat.id);
        Assert.Equal(Social.localUser.id, stat.attributes["label"]);

        GameRun.Restart();
        SocialPlatformContext social = PriveLio.Context.SocialPlatformBase;
        // After the restart the user is already signed in, with no callback awaited.
        Assert.True(Social.localUser.authenticated);
        social.ShowLeaderboardUI();
        Assert.Equal("leaderboards", PlayGamesPlatform.Instance.ShownUI);

        // Signing out also turns AutoSocialAuth off.
        social.UnAuthenticate();
        Assert.False(Social.localUser.authenticated);
        Assert.False(SocialPlatformContext.AutoSocialAuth);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void FacebookPostEndsWithWhatFacebookReports(bool done)
    {
        bool? posted = null;
        Boaster.FacebookPost("Cleared 1-1", null, ok => posted = ok);
        FacebookManager.sessionOpened();
        Host.Frame();
        FacebookManager.reauthorizationSucceeded();
        Host.Run(0.2f);
        // The post waits through session open and reauthorization, and 0.2 s later it still has no
        // result. The result comes only from the composer's completion flag.
        Assert.Null(posted);

        FacebookManager.facebookComposerCompleted(done);
        Host.Frame();

        Assert.Equal(done, posted);
    }

    [Fact]
    public void FacebookImagePostWithoutImageFailsAtOnce()
    {
        bool? posted = null;
        // A null image makes the callback report false at once, with no Facebook callback fired.
        Boaster.FacebookPostImage(null, "Cleared 1-1", ok => posted = ok);

        Assert.False(posted);
    }
}
