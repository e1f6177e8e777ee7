/*
 * Drives a two-player match through the static Match API, with a RoomPeer playing the other side.
 * The rival sends packets built by Packet, and the player's outgoing packets land in the rival's
 * Received list, where Got reads them. A packet is a command byte followed by the serialized
 * message, so Got checks byte 0 and decodes from offset 1. Opened and Playing build the shared
 * starting states, an opened room and a room where both sides are ready. Match and its events are
 * static, so every handler a case adds is removed again within that case.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using PriveLio.MultiPlayer;
using PriveLio.MultiPlayer.GPGS;
using UnityEngine;
using Xunit;
using STATE = PriveLio.MultiPlayer.MatchImplBase.STATE;

/// <summary>
/// A match against the game service's second endpoint (a RoomPeer), which the tests play.
/// The player's participant id is "p_1": a rival "p_0" is listed first and is master.
/// </summary>
public class MatchTests
{
    public MatchTests()
    {
        GameRun.Start();
        PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
        Match.SetActive(new MatchGPGS101());
        // Closes any open match so that each case opens its own.
        Match.Close(false);
    }

    private static byte[] Packet(PACKET cmd, object msg)
    {
        return MatchImplBase.ObjectToByteArray((byte)cmd, msg);
    }

    private static object Got(RoomPeer rival, PACKET cmd)
    {
        // Only the last received packet is checked, so each call reads whatever the player sent
        // most recently.
        byte[] data = rival.Received[rival.Received.Count - 1];
        Assert.Equal(cmd, (PACKET)data[0]);
        return MatchImplBase.ByteArrayToObject(data, 1);
    }

    private static RoomPeer Opened(string rivalId)
    {
        RoomPeer rival = new RoomPeer(rivalId, "Rival");
        // The rival joins quick game 0 before the player opens the same variant. The open callback
        // has already reported true by the time Open returns.
        rival.JoinQuickGame(0);
        bool? opened = null;
        Match.Open(0, ok => opened = ok);
        Assert.True(opened);
        return rival;
    }

    private static RoomPeer Playing(string rivalId)
    {
        RoomPeer rival = Opened(rivalId);
        Match.Ready("me", "hi", (u, m) => { });
        rival.Send(Packet(PACKET.READY, new MatchImplBase.ReadyPacket { userData = "rival", message = "hello" }));
        // Once both ready packets are exchanged the match is in PLAY straight away, without a
        // frame.
        Assert.Equal(STATE.PLAY, MatchImplBase.State);
        return rival;
    }

    [Theory]
    [InlineData("p_2", true, false)]
    [InlineData("p_0", false, true)]
    public void OpenFollowsParticipantOrderAndReadyHandsOverTheOpponent(string rivalId, bool master, bool rivalFirst)
    {
        RoomPeer rival = Opened(rivalId);
        // The player is "p_1". A rival "p_2" sorts after it, so the player is master; "p_0" comes
        // first and is master instead.
        Assert.Equal(master, Match.IsMaster);
        Assert.True(Match.IsOpen);

        Match.User opponent = null;
        object message = null;
        byte[] ready = Packet(PACKET.READY, new MatchImplBase.ReadyPacket { userData = "rival", message = "hello" });
        // Depending on rivalFirst, the rival's ready packet arrives before or after the player's
        // own Ready, and either order must hand over the rival's data.
        if (rivalFirst) rival.Send(ready);
        Match.Ready("me", "hi", (u, m) => { opponent = u; message = m; });
        // The player's ReadyPacket goes out as soon as Ready is called, carrying its user data and
        // message.
        MatchImplBase.ReadyPacket mine = (MatchImplBase.ReadyPacket)Got(rival, PACKET.READY);
        Assert.Equal("me", mine.userData);
        Assert.Equal("hi", mine.message);
        if (!rivalFirst) rival.Send(ready);
        // The ready callback runs on a frame, so Host.Frame is needed before opponent and message
        // are checked.
        Host.Frame();

        Assert.Equal(STATE.PLAY, MatchImplBase.State);
        Assert.Equal("rival", opponent.userData);
        Assert.Equal("hello", message);
    }

    [Fact]
    public void MessagesGoBothWaysAsBinaryFormatterBytes()
    {
        RoomPeer rival = Playing("p_2");
        object received = null;
        System.Action<object> onRecv = m => received = m;
        Match.OnRecv += onRecv;

        // The player's int array reaches the rival as a MSG packet, and the rival's string arrives
        // through OnRecv.
        Match.Send(new[] { 3, 4 });
        rival.Send(Packet(PACKET.MSG, "your turn"));
        // A type the match never sends is not made from the other device's bytes.
        Assert.Throws<System.Runtime.Serialization.SerializationException>(() => rival.Send(Packet(PACKET.MSG, new Match.User())));
        Match.OnRecv -= onRecv;

        Assert.Equal(new[] { 3, 4 }, Got(rival, PACKET.MSG));
        Assert.Equal("your turn", received);
    }

    [Theory]
    [InlineData("p_0")]
    [InlineData("p_2")]
    public void FinFromTheNonMasterReachesFinThroughTheMaster(string rivalId)
    {
        RoomPeer rival = Playing(rivalId);
        object fin = null;
        System.Action<object> onFin = m => fin = m;
        Match.OnFin += onFin;

        // As master, the player answers the rival's REQFIN with a FIN carrying the same message.
        // Otherwise Match.Fin only sends REQFIN and stays in PLAY until the rival's FIN comes
        // back, built here from that REQFIN's message.
        if (Match.IsMaster)
        {
            rival.Send(Packet(PACKET.REQFIN, "rival won"));
            Assert.Equal("rival won", Got(rival, PACKET.FIN));
        }
        else
        {
            Match.Fin("rival won");
            Assert.Equal("rival won", Got(rival, PACKET.REQFIN));
            Assert.Equal(STATE.PLAY, MatchImplBase.State);
            rival.Send(Packet(PACKET.FIN, Got(rival, PACKET.REQFIN)));
        }
        Match.OnFin -= onFin;

        Assert.Equal(STATE.FIN, MatchImplBase.State);
        Assert.Equal("rival won", fin);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void RematchNeedsBothYes(int rivalAnswer, bool again)
    {
        RoomPeer rival = Playing("p_2");
        Match.Fin("done");
        bool? rematch = null;

        // The player's yes goes out as REMATCH 1, and the callback waits for the rival. An answer
        // of 1 gives true and 2 gives false; either way the match returns to OPENED.
        Match.ReMatch(true, re => rematch = re);
        Assert.Equal(1, Got(rival, PACKET.REMATCH));
        Assert.Null(rematch);
        rival.Send(Packet(PACKET.REMATCH, rivalAnswer));

        Assert.Equal(again, rematch);
        Assert.Equal(STATE.OPENED, MatchImplBase.State);
    }

    [Fact]
    public void OpponentLeavingInTheFrameAfterBothAreReadyClosesWithoutTheReadyCallback()
    {
        RoomPeer rival = Opened("p_2");
        // The rival is ready first, so the player's Ready completes both sides, but the callback
        // waits for a frame. The rival leaves before that frame, and the callback must not run.
        rival.Send(Packet(PACKET.READY, new MatchImplBase.ReadyPacket { userData = "rival", message = "hello" }));
        bool called = false;
        Match.Ready("me", "hi", (u, m) => called = true);

        rival.Leave();
        Host.Frame();

        Assert.False(called);
        Assert.False(Match.IsOpen);
    }

    [Fact]
    public void OpponentLeavingClosesTheMatch()
    {
        RoomPeer rival = Playing("p_2");
        bool? closedByOpponent = null;
        System.Action<bool> onClose = o => closedByOpponent = o;
        Match.OnClose += onClose;

        rival.Leave();
        Match.OnClose -= onClose;

        // OnClose passes true when the opponent ended the match, and the room is disconnected on
        // the platform as well.
        Assert.True(closedByOpponent);
        Assert.False(Match.IsOpen);
        Assert.False(PlayGamesPlatform.Instance.RealTime.IsRoomConnected());
    }
}
