// The server's messages, as JSON objects with these public fields.

namespace ClientProto
{
    /// <summary>
    /// The envelope of a game message, the same both ways; privatedata holds the game's payload as
    /// JSON text.
    /// </summary>
    public class SC_CMD_GAME_MESSAGE
    {
        /// <summary>
        /// GameNetwork.Update routes a message only when cmd is 100 (CMD_GAME_MESSAGE) and body is
        /// present.
        /// </summary>
        public int cmd;
        public SC_CMD_GAME_MESSAGE_body body;
    }

    public class SC_CMD_GAME_MESSAGE_body
    {
        /// <summary>
        /// gameid and subcmd are joined as "gameid/subcmd" to form the handler key, e.g. "6/4".
        /// </summary>
        public string gameid;
        public int subcmd;
        /// <summary>
        /// SendCmd stores the game payload's JSON text here as a plain string, so the payload
        /// travels as nested text, not as a nested object.
        /// </summary>
        public string privatedata;
    }

    public class CS_CMD_LOBBY_QUERY_SOLTINFO
    {
        public int cmd;
    }

    public class CS_CMD_CHANGE_PASSWD
    {
        public int cmd;
        public CS_CMD_CHANGE_PASSWD_body body;
    }

    public class CS_CMD_CHANGE_PASSWD_body
    {
        public string newpasswd;
        public string oldpasswd;
    }

    public class RoomMember
    {
        public int chair;
        /// <summary>
        /// ApplyRoomMember shows this value as the seat's chip text.
        /// </summary>
        public long jetton;
    }
}

namespace Dragons5Proto
{
    public class SC_SUBS_BROAD_CHANGE_BET
    {
    }
}

namespace BirdsPartyProto
{
    public class SC_SUBS_BROAD_CHANGE_BET
    {
    }
}

namespace AduQProto
{
    public class SC_SUBS_GAME_DEALING
    {
        public int logicSeq;
    }
}

namespace DaduProto
{
    public class SC_SUBS_GAME_DEALING
    {
        public int logicSeq;
    }
}

namespace SAKONGProto
{
    public class SC_SUBS_GAME_DEALING
    {
        public int logicSeq;
    }
}

namespace SICBOProto
{
    public class SC_SUBS_SEND_BET_CLEAR
    {
    }

    public class SC_SUBS_GAME_RESULET
    {
    }
}

namespace CashCoveProto
{
    public class SC_SUBS_GAME_START
    {
    }
}

namespace NostrumProto
{
    public class SC_SUBS_LEAVE
    {
    }
}

namespace DominoProto
{
    public class SC_SUBS_SHOW_LAST_CARD
    {
    }

    public class CS_SUBS_SHOW_LAST_CARD
    {
    }

    public class CS_SUBS_SEND_BET
    {
        public int betType;
        public long betCount;
    }

    public class SC_SUBS_COMP_CARDS_RES
    {
        public PotCmpRes[] GameResult;
        public CmpPlayer[] AllPlayerCmpRes;
        public JackpotRes[] AllJackpotWinRes;
    }

    public class PotCmpRes
    {
        public int winNoticeType;
    }

    public class JackpotRes
    {
        public int CharId;
        public long winJetton;
    }

    public class CmpPlayer
    {
    }

    public class hisMemberInfo
    {
        /// <summary>
        /// ApplyHistoryInfo passes this to Point3DPlayerInfo.Init as the seat's chair.
        /// </summary>
        public int iChairId;
        public int[] handCards;
        /// <summary>
        /// Kept as a plain int on the wire; Point3DPlayerInfo casts it to PointGame.BetState only
        /// for display.
        /// </summary>
        public int betState;
    }

    /// <summary>
    /// UpdatePlayerStatus prints the member name itself, e.g. CHAIR_PLAYING.
    /// </summary>
    public enum ChairStatus
    {
        CHAIR_EMPTY,
        CHAIR_SITDOWN,
        CHAIR_PLAYING,
    }
}
