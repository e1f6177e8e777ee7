/*
 * Runs a two-player match over Google Play Games real-time rooms, beneath the shared match state
 * machine in MatchImplBase. Opening asks for a quick game with one opponent. The room callbacks
 * then report success or failure through OnOpenInternal, decide which side is master, and turn a
 * departing peer into Close(true). Outgoing packets are one command byte followed by a serialized
 * object, sent reliably to the whole room, and incoming ones are split the same way and handed to
 * OnRecvInternal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using PriveLio.Diagnostics;

namespace PriveLio.MultiPlayer.GPGS
{
public class MatchGPGS101 : MatchImplBase , RealTimeMultiplayerListener
{
    private int gameVariant;
    protected override void OpenImpl(int _gameVariant,System.Action<bool> callback)
    {
        // Any room still connected from an earlier match is left before a new quick game is
        // requested.
        if(PlayGamesPlatform.Instance.RealTime.IsRoomConnected())
            PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame((uint)1,(uint)1,(uint)_gameVariant,this);
    }
    protected override void CloseImpl(bool opponent)
    {
        Debugger.Log("MatchGPGS101.CloseImpl called");
        PlayGamesPlatform.Instance.RealTime.LeaveRoom();
    }
    protected override void SendInternalImpl(byte cmd, object msg)
    {
        byte[] arrBytes = ObjectToByteArray(cmd,msg);

        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true,arrBytes);
    }

    private void OnAuthenticated(bool success)
    {
        Debugger.Log("MatchGPGS101.OnAuthenticated : "+success);
        Debugger.Assert(State == STATE.OPEN,"MatchGPGS101.OnAuthenticated state:"+State);
        if(success) {
            PlayGamesPlatform.Instance.RealTime.CreateQuickGame((uint)1,(uint)1,(uint)gameVariant,this);
        }
        else {
            OnOpenInternal(success);
        }
    }
    public void OnRoomSetupProgress(float percent)
    {
        Debugger.Log("MatchGPGS101.OnRoomSetupProgress : " + percent);
    }

    public void OnRoomConnected(bool success)
    {
        Debugger.Log("MatchGPGS101.OnRoomConnected : " + success);
        // A room that connects after the match was closed is ignored, so no stale open callback
        // fires.
        if(State != STATE.OPEN)
            return;
        if(success) {
            List<Participant> participantList = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
            
            Match.Me = new Match.User();
            Match.Opponent = new Match.User();

            Debugger.Assert(participantList.Count==2,"MatchGPGS101.OnRoomConencted participant length not 2: " + participantList.Count);
            // Whichever device finds itself first in the connected list becomes master. If it
            // matches neither entry, the assertion fires and IsMaster keeps its previous value.
            if(participantList[0].ParticipantId == PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId )
            {
                Match.IsMaster = true;
            }
            else if(participantList[1].ParticipantId == PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId)
            {
                Match.IsMaster = false;
            }
            else
            {
                Participant self = PlayGamesPlatform.Instance.RealTime.GetSelf();
                Debugger.Assert(false,"MatchGPGS101.OnRoomConencted any match "+self.ParticipantId+","+participantList[0].ParticipantId+","+participantList[1].ParticipantId);
            }
            Debugger.Log("MatchGPGS101.OnRoomConencted IsMaster set : "+Match.IsMaster);
        }
        // Reached on failure too, which resets the state to NONE and reports false to the caller
        // of Open.
        OnOpenInternal(success);
    }

    public void OnLeftRoom()
    {
        Debugger.Log ("MatchGPGS101.OnLeftRoom");
        // While opening, this answers OpenImpl leaving the previous room: the new match goes on.
        if(State != STATE.NONE && State != STATE.OPEN)
            Platform.SafeCallback<bool>(Close,false);
    }

    public void OnParticipantLeft(Participant participant)
    {
        Debugger.Log ("MatchGPGS101.OnParticipantLeft : "+participant.DisplayName);
        // True marks the close as caused by the opponent. Close sets the state to NONE before
        // leaving the room, so the OnLeftRoom that follows does not close again.
        Close(true);
        
    }

    public void OnPeersConnected(string[] participantIds)
    {
        Debugger.Log ("MatchGPGS101.OnPeersConnected : " + participantIds.Length);
    }

    public void OnPeersDisconnected(string[] participantIds)
    {
        Debugger.Log ("MatchGPGS101.OnPeersDisconnected : " + participantIds.Length);
        Close(true);
    }

    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        // The first byte is the command written by ObjectToByteArray; the payload from index 1 is
        // deserialized through PacketBinder.
        byte cmd = data[0];
        object msg = ByteArrayToObject(data,1);
        Debugger.Log ("MatchGPGS101.OnRealTimeMessageReceived : cmd("+cmd+") isReliable("+isReliable+") senderId("+senderId+") dateLen("+data.Length+")");
        OnRecvInternal(cmd,msg);
    }
}
}
