namespace PointGame
{
    /// <summary>
    /// A player's bet action; 1 is fold, as hisMemberInfo.betState gives it.
    /// </summary>
    internal enum BetState
    {
        enTPBetState_FOLD = 1,
        enTPBetState_CHECK,
        enTPBetState_CALL,
        enTPBetState_BET,
        enTPBetState_RAISE,
        enTPBetState_ALLIN,
        enTPBetState_SMALLBLIND,
        enTPBetState_BIGBLIND,
    }

    /// <summary>
    /// How a chip stack shows the action that put it there.
    /// </summary>
    internal enum ChipKind
    {
        NONE,
        MIN_BLIND,
        BIG_BLIND,
        CHECK,
        CALL,
        RIASE,
        FOLD,
    }

    /// <summary>
    /// The round as the table shows it: whose turn it is.
    /// </summary>
    internal class RoundInfo
    {
        public int curChair;
    }
}
