public partial class LobbyManager
{
    /// <summary>
    /// The new password of the last ChangePassword request.
    /// </summary>
    internal string bcd;

    /// <summary>
    /// The logicSeq of the round being dealt.
    /// </summary>
    internal int m_LogicSeq;

    /// <summary>
    /// Registers the game-message handlers under their game id and sub-command.
    /// </summary>
    public void Init()
    {
        GameNetwork.RegisterGameHandler("1", 10, Dragons5GameBetChange);
        GameNetwork.RegisterGameHandler("2", 10, BirdsGameBetChange);
        GameNetwork.RegisterGameHandler("3", 10, AduQGameDealing);
        GameNetwork.RegisterGameHandler("4", 10, DaduGameDealing);
        GameNetwork.RegisterGameHandler("5", 16, DominoGameShowLastCard);
        GameNetwork.RegisterGameHandler("6", 4, SicBoGameSendBetClear);
        GameNetwork.RegisterGameHandler("6", 7, SicBoGameResult);
        GameNetwork.RegisterGameHandler("7", 1, CashCoveGameStartHandle);
        GameNetwork.RegisterGameHandler("8", 8, NostrumGameLeave);
        GameNetwork.RegisterGameHandler("9", 10, SakongGameDealing);
    }

    /// <summary>
    /// The local player's character id.
    /// </summary>
    public int bkk()
    {
        return LMMonoSingleton<GameManager>.GetInstance().GetCurrentAccount().charId;
    }

    public int bjs()
    {
        return bkk();
    }

    public int GetSelfGameChair()
    {
        return LMMonoSingleton<GameManager>.GetInstance().GetCurrentAccount().chair;
    }

    public void SetLogicSeq(int logicSeq)
    {
        m_LogicSeq = logicSeq;
    }
}
