public partial class LobbyManager
{
    /// <summary>
    /// The new password of the last ChangePassword request.
    /// </summary>
    internal string bcd;

    /// <summary>
    /// The logicSeq of the round being dealt.
    /// </summary>
    internal int m_NetOpration;

    /// <summary>
    /// Registers the game-message handlers under their game id and sub-command.
    /// </summary>
    public void Init()
    {
        GameNetwork.RegisterGameHandler("1", 10, PrasePublish);
        GameNetwork.RegisterGameHandler("2", 10, BirdsGameRespond);
        GameNetwork.RegisterGameHandler("3", 10, TaixiuGameRespond);
        GameNetwork.RegisterGameHandler("4", 10, DaduGameSendBetCallback);
        GameNetwork.RegisterGameHandler("5", 16, DominoGameShowLastCard);
        GameNetwork.RegisterGameHandler("6", 4, SicBoGameSendBetClear);
        GameNetwork.RegisterGameHandler("6", 7, TaixiuGameResult);
        GameNetwork.RegisterGameHandler("7", 1, CashCoveGameStartHandle);
        GameNetwork.RegisterGameHandler("8", 8, TaiGameLogOffNotify);
        GameNetwork.RegisterGameHandler("9", 10, SAKGameSendBetCallback);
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

    public void set_net_Opration(int logicSeq)
    {
        m_NetOpration = logicSeq;
    }
}
