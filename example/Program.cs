using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using PriveLio.MultiPlayer;
using PriveLio.MultiPlayer.GPGS;
using PriveLio.SocialAPI;
using System.Text.Json;
using UnityEngine;
using PriveLio.Promotion;

/// <summary>
/// The host: plays the engine's and the device's part. It creates the Director, runs frames,
/// and reads one command a line from standard input (see the README):
///   wait SECONDS | frame [N] | tap NAME [N] | send METHOD [ARG] | back | scene NAME [ARGS…] | print | quit
///   | pause | resume (the app to the background and back)
/// and, for parts nothing in the game calls yet: match TEXT N | signin | facebook post TEXT / login / permit / done / fail / refuse
///   | notice N | spotlight NAME [ARGS…]
///   | video (the rewarded video, as the store's video row asks for it)
///   | hcp REQUEST [JSON] | image PNG PACK FLOORS [FILE]
/// </summary>
public static class Program
{
    public static int Main()
    {
        new GameObject("Director").AddComponent<Director>();
        Host.Frame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }

            Console.WriteLine("> " + line);
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (!Run(words))
                {
                    break;
                }
                Host.Frame();
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
        return 0;
    }

    private static bool Run(string[] words)
    {
        if (Scene.LockMessage != null && (words[0] == "tap" || words[0] == "send"))
        {
            Console.WriteLine("locked: " + Scene.LockMessage);
            return true;
        }
        switch (words[0])
        {
            case "wait":
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "frame":
                for (int i = words.Length > 1 ? int.Parse(words[1]) : 1; i > 0; i--)
                {
                    Host.Frame();
                }
                break;
            case "tap":
                Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                break;
            case "send":
                Top().SendMessage(words[1], words.Length > 2 ? Parse(words[2]) : null);
                break;
            case "back":
                Host.PressKey(KeyCode.Escape);
                break;
            case "scene":
            case "spotlight":
                object[] args = new object[words.Length - 2];
                for (int i = 0; i < args.Length; i++)
                {
                    args[i] = Parse(words[i + 2]);
                }
                Scene.ChangeTo(words[1], args.Length > 0 ? args : null, words[0] == "spotlight" ? new HexagonSpotlightTransition() : null);
                break;
            case "pause":
            case "resume":
                Host.ApplicationPause(words[0] == "pause");
                Console.WriteLine("notifications: " + PriveLio.Alarm.RegisterCount + " set so far, " + PriveLio.Alarm.Scheduled.Count + " waiting");
                foreach (KeyValuePair<string, PriveLio.Alarm.Notification> alarm in PriveLio.Alarm.Scheduled)
                {
                    Console.WriteLine("  " + alarm.Key + " at " + alarm.Value.fireDate.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + ": " + alarm.Value.message);
                }
                break;
            case "notice":
                Scene.ShowPopup("CoinSystemNoticePopup", int.Parse(words[1]));
                break;
            case "video":
                if (!AdManager.IsPossibleToShowVideo())
                {
                    Console.WriteLine("no video ready");
                    break;
                }
                AdManager.ShowVideo("videoReward", (watched) =>
                {
                    Console.WriteLine("video watched: " + watched);
                    AdManager.SkipInterstitial(30f);
                });
                break;
            case "print":
                Print();
                break;
            case "match":
                PlayMatch(string.Join(" ", words, 1, words.Length - 2), words[words.Length - 1] != "0");
                break;
            case "signin":
                SignIn();
                break;
            case "facebook":
                Facebook(words);
                break;

            case "hcp":
                Console.WriteLine(Hcp(words[1], string.Join(" ", words, 2, words.Length - 2)));
                break;
            case "image":
                Image(words);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        return true;
    }

    /// <summary>
    /// A match against the game service's second endpoint, played here: open, ready both sides,
    /// a message each way (the rival's is given), fin, a rematch the player wants and the rival
    /// answers as given, then the rival leaves.
    /// </summary>
    private static void PlayMatch(string rivalMessage, bool rivalRematch)
    {
        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
        Match.SetActive(new MatchGPGS101());
        RoomPeer rival = new RoomPeer("p_2", "rival");
        rival.JoinQuickGame(0);
        Action<object> recv = m => Console.WriteLine("recv: " + m);
        Action<object> fin = m => Console.WriteLine("fin: " + m + ", state " + MatchImplBase.State);
        Action<bool> close = opponent => Console.WriteLine("close: by opponent " + opponent + ", open " + Match.IsOpen);
        Match.OnRecv += recv;
        Match.OnFin += fin;
        Match.OnClose += close;

        Match.Open(0, ok => Console.WriteLine("open: " + ok + ", master " + Match.IsMaster));
        Match.Ready("me", "ready", (opponent, m) => Console.WriteLine("ready: opponent " + opponent.userData + " says " + m + ", state " + MatchImplBase.State));
        RivalGot(rival);
        rival.Send(MatchImplBase.ObjectToByteArray((byte)PACKET.READY, new MatchImplBase.ReadyPacket { userData = "rival", message = "go" }));
        Match.Send("my move");
        RivalGot(rival);
        rival.Send(MatchImplBase.ObjectToByteArray((byte)PACKET.MSG, rivalMessage));
        Match.Fin("me won");
        RivalGot(rival);
        Match.ReMatch(true, again => Console.WriteLine("rematch: " + again + ", state " + MatchImplBase.State));
        RivalGot(rival);
        rival.Send(MatchImplBase.ObjectToByteArray((byte)PACKET.REMATCH, rivalRematch ? 1 : 2));
        rival.Leave();

        Match.OnRecv -= recv;
        Match.OnFin -= fin;
        Match.OnClose -= close;
    }

    private static void RivalGot(RoomPeer rival)
    {
        byte[] data = rival.Received[rival.Received.Count - 1];
        object msg = MatchImplBase.ByteArrayToObject(data, 1);
        MatchImplBase.ReadyPacket ready = msg as MatchImplBase.ReadyPacket;
        Console.WriteLine("rival got " + (PACKET)data[0] + ": " + (ready != null ? ready.userData + " says " + ready.message : msg));
    }

    /// <summary>
    /// A sign-in to the social platform that the start set up, then the frame after it, when the
    /// player's stats go to analytics.
    /// </summary>
    private static void SignIn()
    {
        PriveLio.Context.SocialPlatformBase.Authenticate(ok => Console.WriteLine("sign-in: " + ok + " as " + Social.localUser.id));
        Host.Frame();
        Wb.TjManager.Call sent = Wb.TjManager.calls[Wb.TjManager.calls.Count - 1];
        Console.WriteLine("analytics: " + sent.id + " " + string.Join(" ", sent.attributes));
    }

    /// <summary>
    /// `facebook post TEXT` posts as the game would; the other words are the Facebook app's
    /// answers: login (session opened), permit (publish permission), done / fail (the post),
    /// refuse (login failed).
    /// </summary>
    private static void Facebook(string[] words)
    {
        switch (words[1])
        {
            case "post":
                Boaster.FacebookPost(string.Join(" ", words, 2, words.Length - 2), null, ok => Console.WriteLine("post: " + ok));
                break;
            case "login":
                FacebookManager.sessionOpened();
                break;
            case "permit":
                FacebookManager.reauthorizationSucceeded();
                break;
            case "done":
            case "fail":
                FacebookManager.facebookComposerCompleted(words[1] == "done");
                break;
            case "refuse":
                FacebookManager.loginFailed("refused");
                break;
        }
    }

    /// <summary>
    /// What the remote-control tool sends: the named request built from a line of JSON; answers
    /// its response.
    /// </summary>
    private static string Hcp(string name, string json)
    {
        Type type = typeof(HCP.JobRequest).Assembly.GetType("HCP.Requests." + name, true);
        HCP.SimpleJSON.JSONNode data = HCP.SimpleJSON.JSONNode.Parse(json.Length > 0 ? json : "{}");
        HCP.JobRequest request = (HCP.JobRequest)Activator.CreateInstance(type, data);
        return request.Process().ToString();
    }

    /// <summary>
    /// What the editor's menu does: writes a pack's level files from a PNG; with a file number,
    /// plays that file's board through the play scene's saved-game path.
    /// </summary>
    private static void Image(string[] words)
    {
        ImageToLevel.Generate(ImageToLevel.ImageToTexture2D(words[1]), words[2], int.Parse(words[3]), UnityEditor.AssetDatabase.Refresh);
        string dir = Path.Combine(Application.dataPath, "Data", "text", DataContainer<Data.Root>.GetPostfix(), "split", words[2]);
        Console.WriteLine(Directory.GetFiles(dir, "*.txt").Length + " files in " + dir);
        if (words.Length > 4)
        {
            string json = File.ReadAllText(Path.Combine(dir, words[4] + ".txt"));
            Scene.ChangeTo("PlayScene", JsonSerializer.Deserialize<Data.Level>(json, new JsonSerializerOptions { IncludeFields = true }));
        }
    }

    private static object Parse(string word)
    {
        int i;
        bool b;
        if (int.TryParse(word, out i)) return i;
        if (bool.TryParse(word, out b)) return b;
        return Toggle(word) ?? (object)word;
    }

    /// <summary>
    /// A word naming an active tk2d toggle of the top popup or scene: a tap flips the toggle, and
    /// the toggle is what its message carries.
    /// </summary>
    private static tk2dUIToggleButton Toggle(string name)
    {
        GameObject target = Find(Top().transform, name);
        tk2dUIToggleButton[] toggles = target != null ? target.GetComponents<tk2dUIToggleButton>() : new tk2dUIToggleButton[0];
        if (toggles.Length == 0)
        {
            return null;
        }
        Tap(name);
        return toggles[0];
    }

    /// <summary>
    /// The object that gets what a screen button sends: the top popup, else the scene.
    /// </summary>
    private static GameObject Top()
    {
        return Scene.CurrentPopup() ?? Scene.CurrentScene();
    }

    /// <summary>
    /// A touch on the named object (the nth of that name, in the order printed), delivered through
    /// its tk2d UI item as tk2d delivers it; a disabled collider takes no touch.
    /// </summary>
    private static void Tap(string name, int nth = 1)
    {
        List<GameObject> found = new List<GameObject>();
        Find(Top().transform, name, found);
        if (found.Count < nth)
        {
            Console.WriteLine("no active object named " + name);
            return;
        }
        GameObject target = found[nth - 1];
        tk2dUIItem item = target.GetComponent<tk2dUIItem>();
        BoxCollider[] colliders = target.GetComponents<BoxCollider>();
        if (item == null || (colliders.Length > 0 && !colliders[0].enabled))
        {
            Console.WriteLine(name + " takes no touch");
            return;
        }
        item.SimulateClick();
    }

    private static GameObject Find(Transform root, string name)
    {
        List<GameObject> found = new List<GameObject>();
        Find(root, name, found);
        return found.Count > 0 ? found[0] : null;
    }

    private static void Find(Transform root, string name, List<GameObject> found)
    {
        if (!root.gameObject.activeInHierarchy) return;
        if (root.name == name) found.Add(root.gameObject);
        foreach (Transform child in root)
        {
            Find(child, name, found);
        }
    }

    private static void Print()
    {
        StringBuilder text = new StringBuilder();
        Describe(Scene.CurrentScene().transform, 0, text);
        if (Scene.CurrentPopup() != null)
        {
            text.Append("popup: ");
            Describe(Scene.CurrentPopup().transform, 0, text);
        }
        List<string> sounds = new List<string>();
        foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
        {
            if (source.isPlaying && source.volume > 0f)
            {
                sounds.Add(source.clip.name);
            }
        }
        if (sounds.Count > 0)
        {
            text.Append("sound: ").Append(string.Join(", ", sounds)).Append('\n');
        }
        Console.Write(text.ToString());
    }

    private static void Describe(Transform t, int depth, StringBuilder text)
    {
        if (!t.gameObject.activeSelf) return;

        text.Append(' ', depth * 2).Append(t.name);
        foreach (tk2dTextMesh mesh in t.GetComponents<tk2dTextMesh>())
        {
            text.Append(" \"").Append(mesh.text).Append('"');
        }
        foreach (tk2dBaseSprite sprite in t.GetComponents<tk2dBaseSprite>())
        {
            text.Append(" [").Append(sprite.spriteName).Append(']');
            if (sprite.color != Color.white)
            {
                text.Append(sprite.color == Color.gray ? " gray" : " " + sprite.color);
            }
        }
        foreach (tk2dUIToggleButton toggle in t.GetComponents<tk2dUIToggleButton>())
        {
            text.Append(toggle.IsOn ? " (on)" : " (off)");
        }
        text.Append('\n');

        foreach (Transform child in t)
        {
            Describe(child, depth + 1, text);
        }
    }
}
