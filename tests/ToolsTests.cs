/*
 * Exercises developer and support tools: HCP job requests for scene loading, the scene graph and
 * boot time; the image-to-level generator; the drag switch; staged feature roll-out; reminder
 * scheduling; the circular queue; and the list JSON helpers. Hcp finds a request class by name,
 * builds it from parsed JSON and returns its processed result as text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using HCP.SimpleJSON;
using UnityEngine;
using Xunit;

public class ToolsTests
{
    public ToolsTests()
    {
        GameRun.Start();
    }

    private static string Hcp(string request, string json)
    {
        // Passing true makes GetType throw when no request has that name, so a misspelt request
        // fails the test instead of yielding null.
        Type type = typeof(HCP.JobRequest).Assembly.GetType("HCP.Requests." + request, true);
        HCP.JobRequest job = (HCP.JobRequest)Activator.CreateInstance(type, JSONNode.Parse(json));
        return job.Process().ToString();
    }

    [Fact]
    public void HcpLoadsTheNamedSceneWhichIsEnteredAndAnswersItsGraphAndTheBootTime()
    {
        // An unknown scene name leaves MainScene current.
        Hcp("LoadLevel", "{\"name\":\"NoSuchScene\"}");
        Assert.Equal("MainScene", Scene.CurrentScene().name);

        // LoadLevel answers with an empty string, and the scene is entered only on the next frame.
        Assert.Equal("", Hcp("LoadLevel", "{\"name\":\"DailyScene\"}"));
        Host.Frame();
        Assert.Equal("DailyScene", Scene.CurrentScene().name);
        Assert.NotEmpty(Scene.CurrentScene().GetComponentsInChildren<DayItem>());

        string graph = Hcp("GetSceneGraph", "{}");
        // The graph is a single line of JSON, and once DailyScene is loaded it lists no MainScene.
        Assert.Contains("{\"name\":\"DailyScene\",\"active\":true,\"components\":[\"Transform\",\"DailySceneHandler\"]", graph);
        Assert.DoesNotContain("MainScene", graph);
        Assert.DoesNotContain("\n", graph);
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("MainScene", Scene.CurrentScene().name);
        // The boot time is a quoted string of digits and commas with exactly two decimals.
        Assert.Matches("^\\{\"boottime\":\"[0-9,]+\\.[0-9]{2}\"\\}$", Hcp("GetPlatformPerformance", "{}"));

        // The engine's build settings list the scenes by build index.
        Host.BuildScenes = new List<string> { "MainScene", "QuestScene" };
        // Index 1 picks QuestScene from the build list. The list is emptied before the frame, so
        // the name must be settled when the request is processed, not when the load lands.
        Hcp("LoadLevel", "{\"index\":\"1\"}");
        Host.BuildScenes = new List<string>();
        Host.Frame();
        Assert.Equal("QuestScene", Scene.CurrentScene().name);
    }

    [Fact]
    public void SceneGraphListsNamesActiveFlagsComponentsAndChildren()
    {
        Host.Reset();
        GameObject top = new GameObject("top");
        top.AddComponent<KunaiRotation>();
        GameObject child = new GameObject("child");
        child.transform.SetParent(top.transform);
        child.SetActive(false);

        // Every node lists its name, active flag, components and children. An inactive child is
        // still listed, with active false, and Transform comes first among the components.
        Assert.Equal("{\"name\":\"root\",\"active\":true,\"components\":[],\"children\":[{\"name\":\"top\",\"active\":true,"
            + "\"components\":[\"Transform\",\"KunaiRotation\"],\"children\":[{\"name\":\"child\",\"active\":false,"
            + "\"components\":[\"Transform\"],\"children\":[]}]}]}", Hcp("GetSceneGraph", "{}"));
    }

    [Fact]
    public void ImageBecomesThirtyLevelsWithTheContourOnEachFloorAndOneDeals()
    {
        // A 6 by 5 picture of 10-pixel cells: in the top-left cell, two dark pixels side by side.
        Texture2D picture = BMCommon.BMTool.CreateDummyTexture(60, 50, Color.white);
        // Both pixels lie in the cell spanning x 0–9 and y 40–49; the second is near black rather
        // than black.
        picture.SetPixel(1, 41, Color.black);
        picture.SetPixel(2, 41, new Color(0.1f, 0.1f, 0.1f));
        string dir = Path.Combine(Path.GetTempPath(), "mahjong-image");
        // Pointing Application.dataPath at a temporary folder makes the generator write its output
        // there.
        Application.dataPath = dir;
        File.WriteAllBytes(dir + ".png", picture.EncodeToPNG());

        ImageToLevel.Generate(ImageToLevel.ImageToTexture2D(dir + ".png"), "7", 2);

        string split = Path.Combine(dir, "Data/text/default/split/7");
        Assert.Equal(30, Directory.GetFiles(split, "*.txt").Length);
        Data.Level level = JsonSerializer.Deserialize<Data.Level>(File.ReadAllText(Path.Combine(split, "0.txt")), new JsonSerializerOptions { IncludeFields = true });
        // The first level holds four tile entries.
        Assert.Equal(new[] { "00020200", "00040200", "00020201", "00040201" }, level.tiles);

        // The level must also be playable: every tile gets a non-zero image and the game can be
        // won.
        Mahjong game = GameRun.Play(level).Game;
        Assert.All(game.Tiles, t => Assert.NotEqual(0, t.ImageIndex));
        GameRun.Win(game);
        Assert.Equal(Mahjong.GameState.WIN, game.State);
    }

    [Fact]
    public void SwitchTurnsOnOnlyWhenTheDragPassesTheThreshold()
    {
        IOSSwitch sw = Host.Build("IOSSwitch").GetComponent<IOSSwitch>();
        Host.Frame();

        // The scene camera shows 128 pixels a world unit; the switch is at the screen's centre.
        Host.MovePointer(new Vector3(360f, 640f, 0f));
        sw.uiItem.SimulateDown();
        Host.Frame();
        // At 128 pixels a unit, moving 35 pixels right from 360 is about 0.27 units and leaves the
        // switch off.
        Host.MovePointer(new Vector3(395f, 640f, 0f));
        Host.Frame();
        Assert.False(sw.IsOn);

        // 40 pixels, about 0.31 units, passes the threshold.
        Host.MovePointer(new Vector3(400f, 640f, 0f));
        Host.Frame();
        sw.uiItem.SimulateUp();
        // Half a second lets the switch settle on and take its on background colour.
        Host.Run(0.5f);

        Assert.True(sw.IsOn);
        Assert.Equal(sw.bgBackOnColor, sw.bgBack.color);
    }

    /// <summary>
    /// Rows: no install record, or an install today, turns the feature on at once. Three days after
    /// install, a 7-day roll-out is not yet on for this device, while a 2-day one is.
    /// </summary>
    [Theory]
    [InlineData(-1, 7, true)]
    [InlineData(0, 7, true)]
    [InlineData(3, 7, false)]
    [InlineData(3, 2, true)]
    public void RollOutStartsAtOnceForNewInstallsAndByAdidSlotForEarlierOnes(int installedDaysAgo, int days, bool active)
    {
        // The stand-in device's id sums to 1716: slot 1 of 7, slot 0 of 2.
        if (installedDaysAgo >= 0)
        {
            PlayerPrefs.SetString("installed", DateTime.UtcNow.AddDays(-installedDaysAgo).ToString());
        }

        Assert.Equal(active, IncrementalUpdate.IsActive("feature", days));
        // The second call checks that the answer stays the same.
        Assert.Equal(active, IncrementalUpdate.IsActive("feature", days));
    }

    [Fact]
    public void GoingToTheBackgroundSchedulesTomorrowsReminderOnceAndComingBackTakesItAway()
    {
        int before = PriveLio.Alarm.RegisterCount;
        Host.ApplicationPause(true);
        // Pausing schedules MahjongAlarm for 18:00 tomorrow, and Register while paused adds no
        // second registration.
        MahjongAlarm.Register();

        Assert.Equal(before + 1, PriveLio.Alarm.RegisterCount);
        DateTime fireDate = PriveLio.Alarm.Scheduled["MahjongAlarm"].fireDate;
        Assert.Equal(DateTime.Now.Date.AddDays(1), fireDate.Date);
        Assert.Equal(18, fireDate.Hour);

        Host.ApplicationPause(false);
        // Resuming cancels the reminder.
        Assert.Empty(PriveLio.Alarm.Scheduled);

        // A fire date stored yesterday, left by a run that ended in the background, is more than a day past.
        PlayerPrefs.SetString("ALARM_FIRE_DATE", DateTime.Now.Date.AddDays(-1).ToString("yyyy/MM/dd 00:00:00"));
        Host.ApplicationPause(true);
        Assert.Single(PriveLio.Alarm.Scheduled);
        Host.ApplicationPause(false);

        // With notifications off in the saved settings, pausing schedules nothing.
        Data.Root.Data.gameData.record.setting.isNotificationOn = false;
        Host.ApplicationPause(true);
        Assert.Empty(PriveLio.Alarm.Scheduled);
    }

    [Fact]
    public void CircularQueueDropsItsOldestItem()
    {
        // With capacity 2, adding 3 drops 1. Enumeration runs oldest first, and Pop returns the
        // newest, 3.
        CircularQuene<int> queue = new CircularQuene<int>(2);
        queue.Add(1);
        queue.Add(2);
        queue.Add(3);

        Assert.Equal(new[] { 2, 3 }, queue);
        Assert.Equal(3, queue.Pop());
    }

    [Fact]
    public void ListRoundTripsThroughMiniJson()
    {
        // The embedded quotes check that escaping survives the round trip.
        List<string> list = new List<string> { "a", "b \"c\"" };

        Assert.Equal(list, list.toJson().listFromJson<string>());
    }
}
