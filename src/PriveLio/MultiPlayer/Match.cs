/*
 * A static facade that forwards match operations (open, ready, send, rematch, close, fin) to a
 * single active MatchImplBase and re-raises that implementation's receive, finish and close
 * notifications as its own static events. SetActive must run before any other member that touches
 * impl, since each one forwards to it. Send also raises OnSend locally after handing the message
 * on. Me and Opponent hold per-player state that InitUser resets between rounds.
 */
using UnityEngine;
using System;
using PriveLio.Diagnostics;

namespace PriveLio.MultiPlayer{
public static class Match
{
    [Serializable]
    public class User {
        public object userData;
        public bool ready;
        public int rematchAnswer;
    }

    public static User Me;
    public static User Opponent;

    private static bool isMaster = false;
    public static bool IsMaster { get { return isMaster; } set { isMaster = value; } }
    public static string TypeName { get{return impl.GetType().FullName;} }
    public static int gameVariant = 0;
    public static bool IsOpen {get{return impl.IsOpen;}}

    public static event Action<object> OnSend;
    public static event Action<object> OnRecv;
    public static event Action<object> OnFin;
    public static event Action<bool> OnClose;

    private static MatchImplBase impl;

    /// <summary>
    /// The previous implementation is unhooked first so its events stop reaching these listeners.
    /// Passing the same instance twice still leaves exactly one subscription for each handler.
    /// </summary>
    public static void SetActive (MatchImplBase _impl)
    {
        Debugger.Log("Match.SetActive : " + _impl.GetType().FullName);
        if (impl != null) {
            impl.OnRecv -= FireOnRecv;
            impl.OnFin -= FireOnFin;
            impl.OnClose -= FireOnClose;
        }

        impl = _impl;
        impl.OnRecv += FireOnRecv;
        impl.OnFin += FireOnFin;
        impl.OnClose += FireOnClose;
    }

    /// <summary>
    /// Both Me and Opponent must already be assigned. This clears each player's ready flag and sets
    /// its rematch answer back to 0.
    /// </summary>
    public static void InitUser()
    {
        Debugger.Assert (Me != null, "Match101.InitUser :: Me. is null");
        Debugger.Assert (Opponent != null, "Match101.InitUser :: Me. is null");

        Me.ready = false;
        Me.rematchAnswer = 0;
        Opponent.ready = false;
        Opponent.rematchAnswer = 0;
    }

    public static void Open (int _gameVariant, System.Action<bool> callback)
    {
        // The variant is kept in the public field so that other code can read it after Open
        // returns.
        gameVariant = _gameVariant;
        impl.Open (_gameVariant, callback);
    }

    public static void Ready (object userData, object pkt, System.Action<User, object> callback)
    {
        impl.Ready (userData, pkt, callback);
    }

    /// <summary>
    /// OnSend fires only after impl.Send returns, so an exception thrown by impl.Send skips the
    /// local notification.
    /// </summary>
    public static void Send (object msg)
    {
        impl.Send (msg);
        FireOnSend (msg);
    }

    public static void ReMatch (bool answer, System.Action<bool> callback)
    {
        impl.ReMatch (answer, callback);
    }

    public static void Close (bool opponent)
    {
        impl.Close (opponent);
    }

    public static void Fin (object pkt)
    {
        impl.Fin (pkt);
    }

    private static void FireOnSend (object msg)
    {
        if (OnSend != null)
            OnSend (msg);
    }

    /// <summary>
    /// SetActive subscribes this handler and the next two on impl. The null check skips raising
    /// when no listener is attached.
    /// </summary>
    private static void FireOnRecv (object msg)
    {
        if (OnRecv != null)
            OnRecv (msg);
    }

    private static void FireOnFin (object msg)
    {
        if (OnFin != null)
            OnFin (msg);
    }

    private static void FireOnClose (bool opponent)
    {
        if (OnClose != null)
            OnClose (opponent);
    }
}
}
