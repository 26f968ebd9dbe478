/*
 * Turns game messages from the server into local events, and sends a few client requests. Each
 * receive handler ignores a null message and parses the rest as SC_CMD_GAME_MESSAGE. It then reads
 * the game-specific payload as JSON from body.privatedata, wraps it in that game's event object
 * with a fixed what code, and hands it to GlobalEventNotify under id 9. The dealing handlers also
 * pass the payload's logicSeq to SetLogicSeq before dispatch. The sending methods serialize a
 * request object with JsonUtility and pass the string to NetworkSender or GameNetwork.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class LobbyManager : LMMonoSingleton<LobbyManager>
{
    //=================================
    #region//----网络模块消息---

    private void Dragons5GameBetChange(NetMessage message)
    {
        // A null message is dropped without any parsing or dispatch; every handler below repeats
        // this guard.
        if (message != null)
        {
            ClientProto.SC_CMD_GAME_MESSAGE param = message.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();
            // The game payload is a JSON string nested inside the outer message, so it needs a
            // second parse into the game-specific type.
            Dragons5Proto.SC_SUBS_BROAD_CHANGE_BET sc = JsonUtility.FromJson<Dragons5Proto.SC_SUBS_BROAD_CHANGE_BET>(param.body.privatedata);

            Dragons5BetChangedEvent response = new Dragons5BetChangedEvent();
            // The Dragons5 and Birds bet-change handlers and the dealing handlers all use what 10,
            // so the event class is what separates them for a receiver.
            response.what = 10;
            response.betChange = sc;

            GlobalEventNotify.GetInstance().SendMsg(9, response);
        }
    }




    private void BirdsGameBetChange(NetMessage message)
    {
        if (message != null)
        {
            ClientProto.SC_CMD_GAME_MESSAGE param = message.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();


            // This follows the same steps as the Dragons5 handler but deserializes into
            // BirdsPartyProto's type, so the two games' payloads never share a class.
            BirdsPartyProto.SC_SUBS_BROAD_CHANGE_BET sc = JsonUtility.FromJson<BirdsPartyProto.SC_SUBS_BROAD_CHANGE_BET>(param.body.privatedata);

            BirdsPartyBetChangedEvent response = new BirdsPartyBetChangedEvent();
            response.what = 10;
            response.betChange = sc;

            GlobalEventNotify.GetInstance().SendMsg(9, response);
        }
    }


    void AduQGameDealing(NetMessage message)
    {
        if (message != null)
        {
            ClientProto.SC_CMD_GAME_MESSAGE param = message.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();
            AduQProto.SC_SUBS_GAME_DEALING sc = JsonUtility.FromJson<AduQProto.SC_SUBS_GAME_DEALING>(param.body.privatedata);

            AduQDealingEvent response;
            response = new AduQDealingEvent();
            response.what = 10;
            response.dealing = sc;

            // The logic sequence is stored before the event is sent. Only the AduQ, Dadu and
            // Sakong dealing handlers do this; the others here leave it unchanged.
            SetLogicSeq(sc.logicSeq);

            GlobalEventNotify.GetInstance().SendMsg(9, response);
        }
    }

    private void DaduGameDealing(NetMessage message)
    {
        if (message != null)
        {
            ClientProto.SC_CMD_GAME_MESSAGE param = message.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();

            DaduProto.SC_SUBS_GAME_DEALING sc = JsonUtility.FromJson<DaduProto.SC_SUBS_GAME_DEALING>(param.body.privatedata);

            DaduDealingEvent response;
            response = new DaduDealingEvent();
            response.what = 10;
            response.dealing = sc;

            SetLogicSeq(sc.logicSeq);

            GlobalEventNotify.GetInstance().SendMsg(9, response);

        }
    }

    private void SicBoGameSendBetClear(NetMessage message)
    {
        if (message != null)
        {
            ClientProto.SC_CMD_GAME_MESSAGE param = message.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();

            SICBOProto.SC_SUBS_SEND_BET_CLEAR sc = JsonUtility.FromJson<SICBOProto.SC_SUBS_SEND_BET_CLEAR>(param.body.privatedata);

            SicboEvent response = new SicboEvent();
            // The SicBo handlers share one SicboEvent class and are told apart by what: 4 with
            // betClear filled here, 7 with gameResult filled in the result handler below.
            response.what = 4;
            response.betClear = sc;

            GlobalEventNotify.GetInstance().SendMsg(9, response);
        }
    }

    private void SicBoGameResult(NetMessage message)
    {
        if (message != null)
        {
            ClientProto.SC_CMD_GAME_MESSAGE param = message.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();

            SICBOProto.SC_SUBS_GAME_RESULET sc = JsonUtility.FromJson<SICBOProto.SC_SUBS_GAME_RESULET>(param.body.privatedata);

            SicboEvent response = new SicboEvent();
            response.what = 7;
            response.gameResult = sc;

            GlobalEventNotify.GetInstance().SendMsg(9, response);
        }
    }



    private void CashCoveGameStartHandle(NetMessage message)//异步监听
    {
        if (message != null)
        {
            ClientProto.SC_CMD_GAME_MESSAGE param = message.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();

            var sc = JsonUtility.FromJson<CashCoveProto.SC_SUBS_GAME_START>(param.body.privatedata);//项目底层协议
            CashCoveStartEvent response = new CashCoveStartEvent();
            // The game-start event uses what 1 and carries the parsed start payload in gameStart.
            response.what = 1;
            response.gameStart = sc;
            GlobalEventNotify.GetInstance().SendMsg(9, response);
        }
    }

    private void NostrumGameLeave(NetMessage message)
    {
        if (message != null)
        {
            ClientProto.SC_CMD_GAME_MESSAGE param = message.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();

            NostrumProto.SC_SUBS_LEAVE sc = JsonUtility.FromJson<NostrumProto.SC_SUBS_LEAVE>(param.body.privatedata);

            NostrumLeaveEvent response;
            response = new NostrumLeaveEvent();
            // The leave event uses what 8 and carries the parsed payload in leave.
            response.what = 8;
            response.leave = sc;

            GlobalEventNotify.GetInstance().SendMsg(9, response);
        }
    }

    private void DominoGameShowLastCard(NetMessage message)
    {
        if (message != null)
        {
            ClientProto.SC_CMD_GAME_MESSAGE param = message.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();

            DominoProto.SC_SUBS_SHOW_LAST_CARD sc = JsonUtility.FromJson<DominoProto.SC_SUBS_SHOW_LAST_CARD>(param.body.privatedata);
            // This writes a log line on every last-card message, before the event is built.
            print("--------get from message last card------------");
            DominoLastCardEvent response;
            response = new DominoLastCardEvent();
            response.what = 16;
            response.lastCard = sc;

            GlobalEventNotify.GetInstance().SendMsg(9, response);
        }
    }
    #endregion

    //---------------------------------------------


    internal void QueryLobbySlotInfo()
    {
        // The slot query carries only command 301 and sets no body.
        var _info = new ClientProto.CS_CMD_LOBBY_QUERY_SOLTINFO() 
        {
            cmd = 301,
        };
        string _json = JsonUtility.ToJson(_info);
        NetworkSender.SendMsg(_json,false);
    }

    public void SendDominoBet(int _type, long betValue)
    {
        DominoProto.CS_SUBS_SEND_BET _value = new DominoProto.CS_SUBS_SEND_BET();
        // Both values are copied as given, without any range check. betValue is a long and _type
        // an int.
        _value.betCount = betValue;
        _value.betType = _type;
        string _json = JsonUtility.ToJson(_value);
        // Unlike the lobby query, the bet goes through GameNetwork.SendCmd as a CMD_GAME_MESSAGE
        // with the fixed arguments "5" and 4, and the JSON as its payload.
        GameNetwork.SendCmd(CommandType.CMD_GAME_MESSAGE, "5", 4, _json);
    }


    private void SakongGameDealing(NetMessage message)
    {
        if (message != null)
        {
            ClientProto.SC_CMD_GAME_MESSAGE param = message.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();

            SAKONGProto.SC_SUBS_GAME_DEALING sc = JsonUtility.FromJson<SAKONGProto.SC_SUBS_GAME_DEALING>(param.body.privatedata);

            SakongDealingEvent response;
            response = new SakongDealingEvent();
            response.what = 10;
            response.dealing = sc;

            SetLogicSeq(sc.logicSeq);

            GlobalEventNotify.GetInstance().SendMsg(9, response);
        }
    }

    //--------------------------------------------------------

    public void ChangePassword(string oldPwd, string newPwd)
    {
        // GameNetwork's state is set to its own current value with false before the request is
        // built.
        GameNetwork.SetState(GameNetwork.currentState, false);

        // The new password is kept in bcd as the request is sent, before any reply arrives.
        bcd = newPwd;
        var _info = new ClientProto.CS_CMD_CHANGE_PASSWD()
        {
            cmd = 36
        };
        // The body must be created before its fields are set. Both passwords go in exactly as the
        // caller passed them.
        _info.body = new ClientProto.CS_CMD_CHANGE_PASSWD_body();
        _info.body.newpasswd = newPwd;
        _info.body.oldpasswd = oldPwd;

        string _json = JsonUtility.ToJson(_info);
        NetworkSender.SendMsg(_json, false);
    }
}
