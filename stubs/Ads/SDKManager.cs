// Stand-in for the platform ad SDK behind SDKManager (outside code): records what it is asked, logs it, and answers video ads on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SDKManager
{
    static bool ready = true;
    static readonly List<(int frame, Action<bool> done, bool watched)> pending = new List<(int, Action<bool>, bool)>();
    static SDKManagerDriver driver;

    /// <summary>Placements asked with IsAdReady, oldest first.</summary>
    public static readonly List<string> ReadyChecks = new List<string>();
    /// <summary>Placements whose video was shown (asked while ready), oldest first.</summary>
    public static readonly List<string> VideosShown = new List<string>();
    /// <summary>Placements asked with ShowVideo, ready or not.</summary>
    public static readonly List<string> VideoRequests = new List<string>();
    public static int NativeShowCount, NativeCloseCount;
    public static bool NativeShown { get; private set; }

    /// <summary>Test hook: makes every placement ready or not.</summary>
    public static void SetReady(bool isReady) => ready = isReady;

    /// <summary>Test hook: back to ready, nothing recorded, nothing pending.</summary>
    public static void Reset()
    {
        ready = true;
        pending.Clear();
        ReadyChecks.Clear();
        VideosShown.Clear();
        VideoRequests.Clear();
        NativeShowCount = NativeCloseCount = 0;
        NativeShown = false;
    }

    public static bool IsAdReady(string placement)
    {
        ReadyChecks.Add(placement);
        Debug.Log("SDKManager.IsAdReady " + placement + " -> " + ready);
        return ready;
    }

    // The answer comes on the next frame: watched = true when an ad was ready, false otherwise.
    public static void ShowVideo(string placement, Action<bool> onDone)
    {
        VideoRequests.Add(placement);
        bool watched = ready;
        if (watched) VideosShown.Add(placement);
        Debug.Log("SDKManager.ShowVideo " + placement + (watched ? "" : " (not ready)"));
        if (driver == null || !Host.Roots.Contains(driver.gameObject))
        {
            pending.Clear();
            var go = new GameObject("[SDKManager]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<SDKManagerDriver>();
        }
        pending.Add((Time.frameCount, onDone, watched));
    }

    public static void ShowNative()
    {
        NativeShowCount++;
        NativeShown = true;
        Debug.Log("SDKManager.ShowNative");
    }

    public static void CloseNative()
    {
        NativeCloseCount++;
        NativeShown = false;
        Debug.Log("SDKManager.CloseNative");
    }

    internal static void Step(SDKManagerDriver from)
    {
        if (from != driver) return;
        var due = pending.FindAll(p => p.frame < Time.frameCount);
        pending.RemoveAll(p => p.frame < Time.frameCount);
        foreach (var p in due)
        {
            Debug.Log("SDKManager video finished, watched = " + p.watched);
            p.done?.Invoke(p.watched);
        }
    }

    internal static void Forget(SDKManagerDriver gone)
    {
        if (gone != driver) return;
        pending.Clear();
        driver = null;
    }
}

internal sealed class SDKManagerDriver : MonoBehaviour
{
    void Update() => SDKManager.Step(this);
    void OnDestroy() => SDKManager.Forget(this);
}
