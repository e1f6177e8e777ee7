/*
 * Holds the state machine and packet protocol for a two-player match, apart from the network below
 * it. A subclass supplies OpenImpl, CloseImpl and SendInternalImpl, and feeds events back through
 * OnOpenInternal, OnRecvInternal and Close. A match moves from NONE to OPEN and OPENED, then to
 * READY and PLAY once both sides have sent READY, to FIN when the master ends the game, and
 * through REMATCH back to OPENED. The state is static, so every instance shares one match.
 * Messages travel as a command byte plus a BinaryFormatter payload, which PacketBinder restricts
 * on receipt.
 */
using System;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using PriveLio.Diagnostics;

namespace PriveLio.MultiPlayer
{
public class MatchImplBase
{
    public enum STATE {
        NONE = 0,
        OPEN,
        OPENED,
        READY,
        PLAY,
        FIN,
        REMATCH,
    }
    /// <summary>
    /// Static, so it outlives any instance; Close writes this field directly rather than through
    /// State.
    /// </summary>
    private static STATE state;
    public static STATE State {
        get { return state; }
        private set {
            
            Debug.Log("Match101.Set state called : "+state+"->"+value);
            state = value;
        }
    }
    /// <summary>
    /// Relies on the enum order: OPENED, READY, PLAY, FIN and REMATCH all count as open.
    /// </summary>
    public bool IsOpen { get { return state >= STATE.OPENED; } }
    protected object opponentReadyMessage;
    public System.Action<object> OnRecv;
    public System.Action<object> OnFin;
    public System.Action<bool> OnClose;

    protected System.Action<bool> openCallback;
    protected System.Action<Match.User,object> readyCallback;
    protected System.Action<bool> rematchCallback;
    [System.Serializable]
    public class ReadyPacket
    {
        public object userData;
        public object message;
    }
    /// <summary>
    /// Allowed only from NONE. The callback is stored so that OnOpenInternal, or Close if the match
    /// ends first, can answer it, and it is cleared once answered.
    /// </summary>
    public void Open(int _gameVariant,System.Action<bool> callback)
    {
        Debugger.Assert(state==STATE.NONE,"Match101.Open state:"+state);
        Debugger.Assert(callback!=null );
        this.openCallback = callback;
        State = STATE.OPEN;
        OpenImpl(_gameVariant,callback);
    }
    /// <summary>
    /// Each base Impl method only asserts, so a subclass has to override all three.
    /// </summary>
    protected virtual void OpenImpl(int _gameVariant,System.Action<bool> callback)
    {
        Debugger.Assert(false,"MatchImplBase.OpenImpl called");
    }
    protected void OnOpenInternal(bool success)
    {
        Debugger.Assert(state==STATE.OPEN,"Match101.OnOpenInternal state: "+state);
        Debugger.Assert(openCallback!=null,"MatchImplBase.OnOpenInternal : openCallback is null");
        // Success moves OPEN to OPENED, and failure moves back to NONE so Open may be called
        // again. The callback is then cleared so a later Close does not answer it a second time.
        if(State != STATE.OPENED) {
            State = success ? STATE.OPENED : STATE.NONE;
        }
        Platform.SafeCallback(openCallback,success);
        openCallback=null;
    }
    public void Close(bool opponent)
    {
        Debugger.Log("Match101.Close called "+state);
        if(state != STATE.NONE) {
            // The state drops to NONE before anything else, so an event triggered during the close
            // sees the match as already closed, and this block cannot run twice.
            state = STATE.NONE;
            Platform.SafeCallback(openCallback,false);
            openCallback=null;
            // Dropping the ready callback also makes the deferred call scheduled in Ready return
            // without doing anything.
            readyCallback=null;
            rematchCallback=null;
            OnClose(opponent);
            CloseImpl(opponent);
        }
        
    }
    protected virtual void CloseImpl(bool opponent)
    {
        Debugger.Assert(false,"MatchImplBase.CloseImpl called");
    }
    /// <summary>
    /// Whichever side's READY comes second starts play. Here that is the local call arriving after
    /// the opponent's packet; otherwise the READY case in OnRecvInternal does it. Both paths set
    /// PLAY and pass the opponent and their ready message to the callback.
    /// </summary>
    public void Ready(object userData,object pkt , System.Action<Match.User,object> callback)
    {
        Debugger.Assert(state>=STATE.OPENED,"Match101.Ready state:"+state);
        Debugger.Log("Match101.Ready called "+state);
        Match.Me.userData =userData;
        Match.Me.ready=true;
        ReadyPacket packet = new ReadyPacket();
        packet.userData = userData;
        packet.message = pkt;
        SendInternal((byte)PACKET.READY,packet);
        State = STATE.READY;
        readyCallback = callback;
        if(Match.Opponent.ready) {
            Debugger.Assert(readyCallback!=null);
            Debugger.Assert(opponentReadyMessage!=null);
            State = STATE.PLAY;
            // When the opponent was already ready, the callback is deferred through
            // TaskManager.DoNextFrame instead of being called inside Ready.
            TaskManager.DoNextFrame(()=> 
            {
                // A match closed before this frame has dropped the callback.
                if(readyCallback==null)
                    return;
                readyCallback(Match.Opponent,opponentReadyMessage);
                readyCallback=null;
            }, 1);
        }

    }

    public void Send(object msg)
    {
        SendInternal((byte)PACKET.MSG,msg);
    }
    void SendInternal(byte cmd, object msg)
    {
        Debugger.Log("Match101.Send : cmd("+cmd+")"+", msg type"+msg.GetType().FullName);
        SendInternalImpl(cmd,msg);
    }
    protected virtual void SendInternalImpl(byte cmd, object msg)
    {
        Debugger.Assert(false,"MatchImplBase.SendInternalImpl called");
    }
    /// <summary>
    /// Only the master ends a match. A non-master sends REQFIN and waits for the master's FIN,
    /// while the master sends FIN and moves to FIN at once. Both sides then raise OnFin with the
    /// packet.
    /// </summary>
    public void Fin(object pkt)
    {
        Debugger.Assert(state==STATE.PLAY,"Match101.Fin state is not PLAY : "+state);
        Debugger.Log("Match101.Fin isMaster("+Match.IsMaster+"), pkt("+pkt.GetType().FullName+")");
        if(!Match.IsMaster)
            SendInternal((byte)PACKET.REQFIN,pkt);
        else 
        {
            SendInternal((byte)PACKET.FIN,pkt);
            FinInternal(pkt);
        }

    }
    protected void FinInternal(object msg)
    {
        Debugger.Assert(state==STATE.PLAY, "Match101.FinInternal state is not PLAY : "+state);
        State = STATE.FIN;
        if(OnFin!=null)
            OnFin(msg);
    }
    /// <summary>
    /// Answers are stored as 1 for yes and 2 for no, with 0 meaning not yet answered. Whichever
    /// answer comes second, this call or a received REMATCH, settles it. For example, local 1 with
    /// opponent 2 gives false; only 1 with 1 gives true. Either way the state returns to OPENED and
    /// Match.InitUser is called before the callback.
    /// </summary>
    public void ReMatch(bool answer , System.Action<bool> callback)
    {
        Debugger.Assert(state == STATE.FIN);
        Debugger.Log("Match101.ReMatch , state "+state);
        State = STATE.REMATCH;
        Match.Me.rematchAnswer = (byte)(answer?1:2);
        this.rematchCallback = callback;
        SendInternal((byte)PACKET.REMATCH,Match.Me.rematchAnswer);
        if(Match.Opponent.rematchAnswer == 1 || Match.Opponent.rematchAnswer == 2) {
            bool rematchAgreed = Match.Me.rematchAnswer == 1 && Match.Opponent.rematchAnswer == 1;
            State = STATE.OPENED;
            Match.InitUser();
            Platform.SafeCallback(rematchCallback,rematchAgreed);
            rematchCallback = null;
        }

    }
    protected void OnRecvInternal(byte cmd,object msg)
    {
        
        Debugger.Log("Match101.OnRecvInternal : "+(PACKET)cmd);
        switch(cmd)
        {
            case (byte)PACKET.MSG:
                OnRecv(msg);
                break;
            case (byte)PACKET.READY:
            {
                var packet = msg as ReadyPacket ;
                Debugger.Assert(packet!=null,"OnRealTimeMessageReceived.packet is null:"+msg.GetType().FullName);
                Debugger.Assert(Match.Me!=null,"OnRealTimeMessageReceived.PACKET.READY me null");
                Debugger.Assert(Match.Opponent!=null,"OnRealTimeMessageReceived.PACKET.READY opponent null");
                Debugger.Assert(State==STATE.OPENED || State == STATE.READY,
                    "OnRealTimeMessageReceived opened nor ready"+State);
                Match.Opponent.ready  = true;
                Match.Opponent.userData = packet.userData;
                opponentReadyMessage = packet.message;
                // This is the second-arriving READY: the local side is already waiting, so play
                // starts now and the callback is called directly, unlike the deferred call in
                // Ready.
                if(Match.Me.ready) {
                    Debugger.Assert(readyCallback!=null,"OnRealTimeMessageReceived.readycallback is null");
                    State = STATE.PLAY;
                    readyCallback(Match.Opponent,packet.message);
                    readyCallback = null;
                }
            }
            break;
            case (byte)PACKET.FIN:
            {
                Debugger.Assert(!Match.IsMaster);
                FinInternal(msg);
            }
            break;
            case (byte)PACKET.REQFIN:
            {
                Debugger.Assert(Match.IsMaster);
                // A REQFIN that arrives after the match has already finished only logs a warning,
                // so a repeated request cannot end the match twice.
                if(State == STATE.PLAY)
                    Fin(msg);
                else 
                    Debug.LogWarning("Match101.OnRealTimeMessageReceived : packet.reqfin dupplicated"+State);
            }
            break;
            case (byte)PACKET.REMATCH:
            {
                Debugger.Assert(State == STATE.FIN || State == STATE.REMATCH);
                int answer = (int)msg;
                Debugger.Assert(answer!=0,"MatchImplBase.OnRecv[Packet.REMATCH] Recieve message must 1 or 2,msg is"+answer);
                Match.Opponent.rematchAnswer = answer;
                // The rematch completes only if the local side has already answered. Otherwise
                // ReMatch will find this stored answer and settle the rematch itself.
                if(Match.Me.rematchAnswer!=0) {
                    bool rematchAgreed = Match.Me.rematchAnswer == 1 && Match.Opponent.rematchAnswer == 1;
                    State = STATE.OPENED;
                    Match.InitUser();
                    Platform.SafeCallback(rematchCallback,rematchAgreed);
                    rematchCallback = null;
                }
            }
            break;
            default:
            Debugger.Assert(false,"Match101.OnReceive Unknown command : "+cmd);
            break;
        }

    }
    
    /// <summary>
    /// The layout is the command byte followed by the object's BinaryFormatter stream. For example,
    /// Send(msg) puts the MSG command at index 0 and the serialized msg after it.
    /// </summary>
    public static byte[] ObjectToByteArray(byte cmd,object obj)
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (var ms = new MemoryStream())
        {
            ms.WriteByte(cmd);
            bf.Serialize(ms, obj);
            return ms.ToArray();
        }
    }

	public static object ByteArrayToObject(byte[] arrBytes,int offset)
    {
        using (var memStream = new MemoryStream())
        {
            var binForm = new BinaryFormatter();
            binForm.Binder = new PacketBinder();
            // Copies everything after the command byte. The stream is then rewound, because
            // writing leaves the position at the end, where Deserialize would find no data.
            memStream.Write(arrBytes, offset, arrBytes.Length-offset);
            memStream.Seek(0, SeekOrigin.Begin);
            return binForm.Deserialize(memStream);
        }
    }

    /// <summary>
    /// The bytes come from the other device, so only what a match sends is made from them: its
    /// ReadyPacket, and primitives, strings and their arrays. Any other type is refused.
    /// </summary>
    sealed class PacketBinder : SerializationBinder
    {
        /// <summary>
        /// Called for each type named in the stream. For example, "System.Int32[]" resolves in the
        /// core library to an array with a primitive element and is allowed. "System.DateTime"
        /// resolves but is neither primitive nor a string, so it is rejected with
        /// SerializationException.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // ReadyPacket is matched by its full name alone, whatever assembly name the stream
            // gives.
            if(typeName == typeof(ReadyPacket).FullName)
                return typeof(ReadyPacket);
            // A name that carries an assembly (a generic argument's) loads nothing.
            Type type = typeName.IndexOf(',') < 0 ? typeof(object).Assembly.GetType(typeName) : null;
            Type element = (type != null && type.IsArray) ? type.GetElementType() : type;
            if(element != null && (element.IsPrimitive || element == typeof(string)))
                return type;
            throw new SerializationException("Match packet of a type it never sends: " + typeName);
        }
    }

}
}
