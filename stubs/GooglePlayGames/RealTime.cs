// Stand-in for Google Play Games real-time multiplayer (outside code): a quick-game room on this machine; the other participant is a RoomPeer that a test or the host drives.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        public Participant(string participantId, string displayName)
        {
            ParticipantId = participantId;
            DisplayName = displayName;
        }

        public string ParticipantId { get; }
        public string DisplayName { get; }
    }

    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    /// <summary>
    /// The player's side (PlayGamesPlatform.Instance.RealTime). A quick game waits until a RoomPeer
    /// of the same variant joins; participants are listed in participant id order.
    /// </summary>
    public class RealTimeClient
    {
        static RealTimeClient seeking;
        readonly Participant self;
        RealTimeMultiplayerListener listener;
        uint variant;
        RoomPeer peer;

        internal RealTimeClient(Participant self) { this.self = self; }

        /// <summary>
        /// minOpponents and maxOpponents are ignored: the room always pairs this client with
        /// exactly one waiting RoomPeer of the same variant, whereas the Play Games service
        /// automatches against those opponent counts.
        /// </summary>
        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            this.listener = listener;
            this.variant = variant;
            seeking = this;
            listener.OnRoomSetupProgress(20f);
            Matchmake();
        }

        internal static void Matchmake()
        {
            RoomPeer other = seeking == null ? null : RoomPeer.waiting.FirstOrDefault(p => p.variant == seeking.variant);
            if (other == null) return;
            RealTimeClient client = seeking;
            seeking = null;
            RoomPeer.waiting.Remove(other);
            client.peer = other;
            other.client = client;
            client.listener.OnRoomSetupProgress(100f);
            client.listener.OnPeersConnected(new[] { other.Participant.ParticipantId });
            client.listener.OnRoomConnected(true);
        }

        public bool IsRoomConnected() => peer != null;

        public Participant GetSelf() => self;

        public List<Participant> GetConnectedParticipants()
        {
            var all = new List<Participant> { self };
            if (peer != null) all.Add(peer.Participant);
            return all.OrderBy(p => p.ParticipantId, StringComparer.Ordinal).ToList();
        }

        /// <summary>
        /// The reliable flag is ignored and every message arrives, as a copy, in the peer's
        /// Received list; the real service may drop unreliable messages. Messages from the peer
        /// likewise always reach the listener marked as reliable.
        /// </summary>
        public void SendMessageToAll(bool reliable, byte[] data)
        {
            if (peer != null) peer.Received.Add((byte[])data.Clone());
        }

        public void LeaveRoom()
        {
            if (seeking == this) seeking = null;
            if (peer != null) peer.client = null;
            peer = null;
            listener?.OnLeftRoom();
        }

        internal void FromPeer(RoomPeer from, byte[] data) => listener.OnRealTimeMessageReceived(true, from.Participant.ParticipantId, data);

        internal void PeerLeft(RoomPeer from)
        {
            peer = null;
            listener.OnPeersDisconnected(new[] { from.Participant.ParticipantId });
        }
    }

    /// <summary>
    /// The other participant's device: joins the quick-game queue, sends packets into the room and
    /// keeps the packets it receives, oldest first.
    /// </summary>
    public class RoomPeer
    {
        internal static readonly List<RoomPeer> waiting = new List<RoomPeer>();
        internal uint variant;
        internal RealTimeClient client;

        public RoomPeer(string participantId, string displayName)
        {
            Participant = new Participant(participantId, displayName);
        }

        public Participant Participant { get; }
        public List<byte[]> Received { get; } = new List<byte[]>();
        public bool InRoom => client != null;

        public void JoinQuickGame(uint variant)
        {
            this.variant = variant;
            waiting.Add(this);
            RealTimeClient.Matchmake();
        }

        public void Send(byte[] data)
        {
            if (client == null) throw new InvalidOperationException("RoomPeer.Send: not in a room");
            client.FromPeer(this, (byte[])data.Clone());
        }

        public void Leave()
        {
            waiting.Remove(this);
            RealTimeClient left = client;
            client = null;
            left?.PeerLeft(this);
        }
    }
}
