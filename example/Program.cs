using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The host: plays the engine's and the device's part. It creates the Director, runs frames,
/// and reads one command a line from standard input (see the README):
///   wait SECONDS | frame [N] | tap NAME | send METHOD [ARG] | back | scene NAME [ARGS…] | print | quit
///   hcp REQUEST [JSON] | image PNG PACK FLOORS [FILE]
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
                Tap(words[1]);
                break;
            case "send":
                Top().SendMessage(words[1], words.Length > 2 ? Parse(words[2]) : null);
                break;
            case "back":
                Host.PressKey(KeyCode.Escape);
                break;
            case "scene":
                object[] args = new object[words.Length - 2];
                for (int i = 0; i < args.Length; i++)
                {
                    args[i] = Parse(words[i + 2]);
                }
                Scene.ChangeTo(words[1], args.Length > 0 ? args : null);
                break;
            case "print":
                Print();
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
        return word;
    }

    /// <summary>
    /// The object that gets what a screen button sends: the top popup, else the scene.
    /// </summary>
    private static GameObject Top()
    {
        return Scene.CurrentPopup() ?? Scene.CurrentScene();
    }

    /// <summary>
    /// A touch on the named object, delivered through its tk2d UI item as tk2d delivers it.
    /// </summary>
    private static void Tap(string name)
    {
        GameObject target = Find(Top().transform, name);
        if (target == null)
        {
            Console.WriteLine("no active object named " + name);
            return;
        }
        tk2dUIItem item = target.GetComponent<tk2dUIItem>();
        if (item == null)
        {
            Console.WriteLine(name + " takes no touch");
            return;
        }
        item.SimulateClick();
    }

    private static GameObject Find(Transform root, string name)
    {
        if (!root.gameObject.activeInHierarchy) return null;
        if (root.name == name) return root.gameObject;
        foreach (Transform child in root)
        {
            GameObject found = Find(child, name);
            if (found != null) return found;
        }
        return null;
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
        text.Append('\n');

        foreach (Transform child in t)
        {
            Describe(child, depth + 1, text);
        }
    }
}
