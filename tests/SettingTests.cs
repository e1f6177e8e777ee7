/*
 * Drives the play scene's pause and setting popups by sending handler messages and simulating
 * taps, then checks which objects the scene shows and which audio sources can be heard.
 * OpenSettingsInPlay is the usual entry: it starts play, pauses, and opens the setting popup from
 * the pause popup. Toggle and IsOn look the toggle up on whatever popup is current, so they must
 * run while the setting popup is on top. Several tests restart and reopen the popup to check that
 * a choice is kept across runs, and Host.Run advances time so that music fades can finish.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// SettingPopup over the play scene's PausePopup, and the sound behind it.
/// </summary>
public class SettingTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test begins from its own GameRun.Start.
    /// </summary>
    public SettingTests()
    {
        GameRun.Start();
    }

    private static GameObject OpenSettingsInPlay()
    {
        // The setting popup is reached from the pause popup, so pausing has to come first.
        GameRun.Play(0, 0).SendMessage("OnClickPause");
        Scene.CurrentPopup().SendMessage("OnClickSetting");
        // CurrentPopup is now the setting popup, which is returned so a caller can send it further
        // messages.
        return Scene.CurrentPopup();
    }

    /// <summary>
    /// A tap on the popup's toggle, then the message its prefab names, carrying the toggle.
    /// </summary>
    private static void Toggle(string method, string name)
    {
        GameObject popup = Scene.CurrentPopup();
        tk2dUIToggleButton toggle = popup.transform.Find(name).GetComponent<tk2dUIToggleButton>();
        // The click changes the toggle first, so when the handler receives the toggle as its
        // argument, the toggle already holds the new state.
        toggle.GetComponent<tk2dUIItem>().SimulateClick();
        popup.SendMessage(method, toggle);
    }

    private static bool IsOn(string name)
    {
        return Scene.CurrentPopup().transform.Find(name).GetComponent<tk2dUIToggleButton>().IsOn;
    }

    /// <summary>
    /// Clip names of the sources that can be heard now.
    /// </summary>
    private static List<string> Audible()
    {
        // A source counts only while it plays at a volume above zero, so a source that is stopped
        // or faded to 0 is left out. A clip playing on two sources appears twice, which is why one
        // test applies Distinct.
        return Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s.volume > 0f).Select(s => s.clip.name).ToList();
    }

    /// <summary>
    /// Each row gives the popup handler, the toggle's child name, and the text object under
    /// PlayScene that the toggle shows or hides.
    /// </summary>
    [Theory]
    [InlineData("OnClickShowTimeToggle", "showTimeToggle", "timeText")]
    [InlineData("OnClickShowGoalToggle", "showGoalToggle", "goalText")]
    public void TextToggledOffHidesAndStaysOffAfterARestart(string method, string toggle, string text)
    {
        OpenSettingsInPlay();
        Assert.True(IsOn(toggle));
        Toggle(method, toggle);

        Assert.Null(GameObject.Find("PlayScene/" + text));
        // levelText is a control: turning one text off must not take the other texts with it.
        Assert.NotNull(GameObject.Find("PlayScene/levelText"));

        // After a restart the text is still hidden and the toggle reopens as off. Toggling again
        // brings the text back.
        GameRun.Restart();
        OpenSettingsInPlay();
        Assert.Null(GameObject.Find("PlayScene/" + text));
        Assert.False(IsOn(toggle));

        Toggle(method, toggle);
        Assert.NotNull(GameObject.Find("PlayScene/" + text));
    }

    [Fact]
    public void FreeTileHighlightOffShowsBlockedTilesUndarkened()
    {
        OpenSettingsInPlay();
        Mahjong game = Scene.CurrentScene().GetComponent<PlaySceneHandler>().Game;
        Tile blocked = game.Tiles.First(t => t.State != Tile.TileState.MATCHABLE);
        // Before the change, a tile that is not MATCHABLE is drawn gray.
        Assert.Equal(Color.gray, GameRun.TileObject(blocked).GetComponent<tk2dSprite>().color);

        Toggle("OnClickFreeTileToggle", "freeTileToggle");
        Assert.True(game.Tiles.All(t => GameRun.TileObject(t).GetComponent<tk2dSprite>().color == Color.white));

        // The setting must hold for a fresh game after a restart, where every tile sprite is white
        // as well.
        GameRun.Restart();
        game = GameRun.Play(0, 1).Game;
        Assert.True(game.Tiles.All(t => GameRun.TileObject(t).GetComponent<tk2dSprite>().color == Color.white));
    }

    [Fact]
    public void MusicOffStopsTheBgmTellsThePausePopupAndStartsNoneUntilOnAgain()
    {
        OpenSettingsInPlay();
        Assert.Contains("bgm_main", Audible());

        // Off while the main scene's music still crossfades into the play scene's.
        Toggle("OnClickMusicToggle", "musicToggle");
        // 1.5 seconds lets the crossfade that was under way run out, and bgm_play must not have
        // come in.
        Host.Run(1.5f);
        Assert.False(BMSound.Instance.IsPlayingBGM());
        Assert.DoesNotContain("bgm_play", Audible());
        // Closing returns to the pause popup, whose own musicToggle must now read off too.
        Scene.CurrentPopup().SendMessage("OnClickClose");
        Assert.False(IsOn("musicToggle"));

        GameRun.Restart();
        GameRun.Play(0, 0);
        Host.Run(2);
        // With music off, a new game has no bgm_ clip audible even two seconds in.
        Assert.DoesNotContain(Audible(), c => c.StartsWith("bgm_"));

        OpenSettingsInPlay();
        // Turning music back on during play starts bgm_play within a second.
        Toggle("OnClickMusicToggle", "musicToggle");
        Host.Run(1);
        Assert.True(BMSound.Instance.IsPlayingBGM());
        Assert.Contains("bgm_play", Audible());
    }

    [Fact]
    public void SettingsOverTheMainSceneBringItsMusicBack()
    {
        // The setting popup is opened from the main scene itself here, and turning music back on
        // restarts bgm_main rather than the play clip.
        Scene.CurrentScene().SendMessage("OnClickSetting");
        Toggle("OnClickMusicToggle", "musicToggle");
        Host.Run(1);
        Assert.DoesNotContain("bgm_main", Audible());

        Toggle("OnClickMusicToggle", "musicToggle");
        Host.Run(1);
        Assert.Contains("bgm_main", Audible());
    }

    [Fact]
    public void SoundOffPlaysNoEffectsThroughAllTheGamesSounds()
    {
        OpenSettingsInPlay();
        Host.Run(1.5f);
        // Once the fade is done, bgm_play is the only audible clip, so any extra entry later would
        // be an effect.
        Assert.Equal(new[] { "bgm_play" }, Audible());

        Toggle("OnClickSoundToggle", "soundToggle");
        Scene.CurrentPopup().SendMessage("OnClickClose");
        // With sound off, an effect played through BMSoundHelper stays silent.
        BMSoundHelper.Play("coin_get");
        Assert.Equal(new[] { "bgm_play" }, Audible());

        GameRun.Restart();
        OpenSettingsInPlay();
        // After the restart the main music plays again. Distinct allows for it being on more than
        // one source. The toggle turning sound back on is itself heard as button_common.
        Assert.Equal(new[] { "bgm_main" }, Audible().Distinct());
        Toggle("OnClickSoundToggle", "soundToggle");
        Assert.Contains("button_common", Audible());
    }

    [Fact]
    public void BgmFadeFromOneClipToAnotherEndsWithOnlyTheNewOnePlaying()
    {
        Host.Run(1);
        Assert.True(BMSoundHelper.IsPlaying("bgm_main"));

        GameRun.Play(0, 0);
        // Timeline after Play: at 0.3 s only bgm_main is heard; at 1.1 s bgm_play is mid-fade,
        // with a volume between 0.1 and 0.9; at 1.5 s only bgm_play plays, at full volume 1, and
        // bgm_main has stopped rather than sitting at zero volume.
        Host.Run(0.3f);
        Assert.Equal(new[] { "bgm_main" }, Audible());
        Host.Run(0.8f);
        Assert.InRange(Object.FindObjectsOfType<AudioSource>().Single(s => s.clip.name == "bgm_play").volume, 0.1f, 0.9f);
        Host.Run(0.4f);

        List<AudioSource> playing = Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).ToList();
        Assert.Equal(new[] { "bgm_play" }, playing.Select(s => s.clip.name));
        Assert.Equal(1f, playing[0].volume);
        Assert.False(BMSoundHelper.IsPlaying("bgm_main"));

        // Asking again for the clip that is already playing must not start a second source for it.
        BMSoundHelper.PlayBGM("bgm_play");
        Host.Run(1.5f);
        Assert.Equal(new[] { "bgm_play" }, Audible());
    }

    [Fact]
    public void StopBgmAllStopsEveryChannelPastOnesNeverGivenAClip()
    {
        // Playing on channel 2 leaves lower channels without a clip, and StopBGMAll must still
        // reach channel 2.
        BMSoundHelper.PlayBGM("bgm_play", 2);
        Host.Run(1.5f);

        BMSound.Instance.StopBGMAll();
        Host.Run(1);

        Assert.DoesNotContain(Audible(), c => c.StartsWith("bgm_"));
    }

    /// <summary>
    /// Rows: a limit of 0 lets all three plays be heard, so 0 acts as no limit, while 1 and 2 cap
    /// how many coin_get sources sound at once. After 1.1 s the earlier plays have ended, so a new
    /// play is heard alone.
    /// </summary>
    [Theory]
    [InlineData(0, 3)]
    [InlineData(1, 1)]
    [InlineData(2, 2)]
    public void ClipsChannelLimitSkipsPlaysBeyondIt(int maxChannels, int heard)
    {
        BMSound.Instance.SetMaxChannelForClip("coin_get", maxChannels);
        for (int i = 0; i < 3; i++)
        {
            BMSoundHelper.Play("coin_get");
        }
        Assert.Equal(heard, Audible().Count(c => c == "coin_get"));

        Host.Run(1.1f);
        BMSoundHelper.Play("coin_get");
        Assert.Equal(1, Audible().Count(c => c == "coin_get"));
    }

    [Fact]
    public void RemoveAdsUnpaidKeepsTheRowAndRestoreAndConsentAreAsked()
    {
        GameObject popup = OpenSettingsInPlay();
        // The counters are read first, so each check counts only the one call made here.
        int restores = PriveLio.Store.Biller.RestoreCount;
        int consents = TorroriaTools.Consent.BMConsent.OptOutAdsSettingShown;

        popup.SendMessage("OnClickRemoveAds");
        popup.SendMessage("OnClickRestore");
        popup.SendMessage("OnClickGDPR");

        Assert.Equal("remove_ads", PriveLio.Store.Biller.NonConsumablesAsked.Last());
        // Without a purchase, asking for remove_ads leaves the removeAdItem row in place.
        Assert.NotNull(GameObject.Find("SettingPopup/removeAdItem"));
        Assert.Equal(restores + 1, PriveLio.Store.Biller.RestoreCount);
        Assert.Equal(consents + 1, TorroriaTools.Consent.BMConsent.OptOutAdsSettingShown);
    }

    [Fact]
    public void HowToPlayHidesTheArrowsAtTheFirstAndLastPageAndBlocksDuringASwipe()
    {
        int told = 0;
        // The static hook is set only for this call and cleared right after, so it counts exactly
        // this tap and reaches no other test.
        PausePopupHandler.onClickHowToPlayAchieve = () => told++;
        OpenSettingsInPlay().SendMessage("OnClickHowToPlay");
        PausePopupHandler.onClickHowToPlayAchieve = null;
        GameObject popup = Scene.CurrentPopup();
        Assert.Equal("HowToPlayPopup", popup.name);
        Assert.Equal(1, told);
        // arrows renders the visible buttons as a string: ">" on the first page and "<" once one
        // step right reaches the last page.
        System.Func<string> arrows = () => (GameObject.Find("HowToPlayPopup/leftBtn") != null ? "<" : "") + (GameObject.Find("HowToPlayPopup/rightBtn") != null ? ">" : "");
        Assert.Equal(">", arrows());

        popup.SendMessage("OnClickRight");
        // The blocker stays while the swipe runs and is gone once 0.6 s have passed.
        Assert.NotNull(GameObject.Find("HowToPlayPopup/blocker"));
        Host.Run(0.6f);
        Assert.Equal("<", arrows());

        popup.SendMessage("OnClickLeft");
        Host.Run(0.6f);
        Assert.Null(GameObject.Find("HowToPlayPopup/blocker"));
        Assert.Equal(">", arrows());
    }
}
