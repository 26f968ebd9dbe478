/*
 * Game messages go out over the host's socket, and the tests check what the client does with them.
 * Each message is one JSON line from the host. The client turns it into a typed event raised on
 * the global notifier, or drops it. Requests the lobby and the table controller send come back as
 * JSON lines on the same connection.
 */
using System.Collections.Generic;
using PointGame;
using UnityEngine;
using Xunit;

public class NetworkTests
{
    /// <summary>
    /// The game's own JSON travels as a string in privatedata, so the serializer escapes its quotes
    /// inside the outer message.
    /// </summary>
    private static string GameMessage(string gameId, int subCmd, string payload)
    {
        return JsonUtility.ToJson(new ClientProto.SC_CMD_GAME_MESSAGE { cmd = (int)CommandType.CMD_GAME_MESSAGE, body = new ClientProto.SC_CMD_GAME_MESSAGE_body { gameid = gameId, subcmd = subCmd, privatedata = payload } });
    }

    /// <summary>
    /// Registered after Boot, so it only collects events raised for key 9 from this point on; every
    /// notice in these tests is checked on that key.
    /// </summary>
    private static List<NotifyEvent> Listen()
    {
        List<NotifyEvent> _events = new List<NotifyEvent>();
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddListener(9, _event => _events.Add(_event));
        return _events;
    }

    [Fact]
    public void ServerNoticesReachTheHandlersOfTheirKeys()
    {
        Host.Boot("com.cardgame.platform.main");
        List<NotifyEvent> _events = Listen();
        List<int> _seqAtEvent = new List<int>();
        // A second listener on the same key runs once per event, like the first. So _seqAtEvent[i]
        // lines up with _events[i] and records LobbyManager's logic sequence as each event is
        // delivered. Entries 2, 3 and 9 show that the payload's logicSeq is already stored by
        // then.
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddListener(9, _event => _seqAtEvent.Add(LMMonoSingleton<LobbyManager>.GetInstance().m_LogicSeq));
        Host.ToClient.WriteLine(GameMessage("1", 10, "{}"));
        Host.ToClient.WriteLine(GameMessage("2", 10, "{}"));
        Host.ToClient.WriteLine(GameMessage("3", 10, "{\"logicSeq\":31}"));
        Host.ToClient.WriteLine(GameMessage("4", 10, "{\"logicSeq\":41}"));
        Host.ToClient.WriteLine(GameMessage("5", 16, "{}"));
        // Game "6" is sent twice: subcommands 4 and 7 both become SicboEvent, each with a
        // different member filled (betClear, then gameResult).
        Host.ToClient.WriteLine(GameMessage("6", 4, "{}"));
        Host.ToClient.WriteLine(GameMessage("6", 7, "{}"));
        Host.ToClient.WriteLine(GameMessage("7", 1, "{}"));
        Host.ToClient.WriteLine(GameMessage("8", 8, "{}"));
        Host.ToClient.WriteLine(GameMessage("9", 10, "{\"logicSeq\":91}"));
        // The eleventh line, game "5" with subcommand 99, is expected to raise nothing, so the
        // count to wait for is 10.
        Host.ToClient.WriteLine(GameMessage("5", 99, "{}"));

        Host.Until(() => _events.Count == 10);
        Assert.NotNull(((Dragons5BetChangedEvent)_events[0]).betChange);
        Assert.NotNull(((BirdsPartyBetChangedEvent)_events[1]).betChange);
        Assert.Equal(31, ((AduQDealingEvent)_events[2]).dealing.logicSeq);
        Assert.Equal(31, _seqAtEvent[2]);
        Assert.Equal(41, ((DaduDealingEvent)_events[3]).dealing.logicSeq);
        Assert.Equal(41, _seqAtEvent[3]);
        Assert.NotNull(((DominoLastCardEvent)_events[4]).lastCard);
        Assert.NotNull(((SicboEvent)_events[5]).betClear);
        Assert.NotNull(((SicboEvent)_events[6]).gameResult);
        Assert.NotNull(((CashCoveStartEvent)_events[7]).gameStart);
        Assert.NotNull(((NostrumLeaveEvent)_events[8]).leave);
        Assert.Equal(91, ((SakongDealingEvent)_events[9]).dealing.logicSeq);
        Assert.Equal(91, _seqAtEvent[9]);
        // The what of each event is the subcommand that carried it, in the order sent.
        Assert.Equal(new[] { 10, 10, 10, 10, 16, 4, 7, 1, 8, 10 }, _events.ConvertAll(_event => _event.what));
        // Extra frames give the subcommand 99 message time to be handled; a count still at 10
        // shows it raised no event.
        Host.Frames(0.2f);
        Assert.Equal(10, _events.Count);
    }

    [Fact]
    public void MalformedPayloadSendsNoEventAndTheNextGetsThrough()
    {
        Host.Boot("com.cardgame.platform.main");
        List<NotifyEvent> _events = Listen();
        // The payload is cut off mid-JSON and must be dropped without stopping the reading of the
        // next line.
        Host.ToClient.WriteLine(GameMessage("9", 10, "{\"logicSeq\":"));
        Host.ToClient.WriteLine(GameMessage("9", 10, "{\"logicSeq\":7}"));

        Host.Until(() => _events.Count > 0);
        // Frames after the first event would let a late event from the bad line show up; Single
        // then proves there was none.
        Host.Frames(0.2f);
        Assert.Single(_events);
        Assert.Equal(7, ((SakongDealingEvent)_events[0]).dealing.logicSeq);
    }

    [Fact]
    public void LobbyRequestsReachTheServer()
    {
        Host.Boot("com.cardgame.platform.main");
        LobbyManager _lobby = LMMonoSingleton<LobbyManager>.GetInstance();

        _lobby.QueryLobbySlotInfo();
        // A query with no arguments goes out with only its cmd and no body.
        Assert.Equal("{\"cmd\":301}", Host.FromClient.ReadLine());

        _lobby.ChangePassword("old1", "new2");
        // The body's keys go out as newpasswd, then oldpasswd.
        Assert.Equal("{\"cmd\":36,\"body\":{\"newpasswd\":\"new2\",\"oldpasswd\":\"old1\"}}", Host.FromClient.ReadLine());
        // The new password is stored in bcd as soon as the request is sent, without waiting for
        // any reply.
        Assert.Equal("new2", _lobby.bcd);

        _lobby.SendDominoBet(2, 500);
        // A domino bet travels as a game message for game "5", subcommand 4, with the bet as its
        // JSON payload.
        ClientProto.SC_CMD_GAME_MESSAGE _bet = JsonUtility.FromJson<ClientProto.SC_CMD_GAME_MESSAGE>(Host.FromClient.ReadLine());
        Assert.Equal((int)CommandType.CMD_GAME_MESSAGE, _bet.cmd);
        Assert.Equal("5", _bet.body.gameid);
        Assert.Equal(4, _bet.body.subcmd);
        Assert.Equal("{\"betType\":2,\"betCount\":500}", _bet.body.privatedata);

        // The controller is not given Init or any wiring here, yet it can still send; its request
        // uses subcommand 16, the same one that arrives back as DominoLastCardEvent.
        new GameObject("Table").AddComponent<Point3DController>().SendShowLastCard();
        ClientProto.SC_CMD_GAME_MESSAGE _show = JsonUtility.FromJson<ClientProto.SC_CMD_GAME_MESSAGE>(Host.FromClient.ReadLine());
        Assert.Equal("5", _show.body.gameid);
        Assert.Equal(16, _show.body.subcmd);
        Assert.Equal("{}", _show.body.privatedata);
    }
}
