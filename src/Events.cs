/// <summary>
/// A game notice; `what` tells which payload field is filled.
/// </summary>
public class NotifyEvent
{
    /// <summary>
    /// Listeners get the base type, so the runtime subclass tells them which message came; the
    /// example host prints that subclass's GetType().Name before the JSON of the whole object.
    /// </summary>
    public int what;
}

public class Dragons5BetChangedEvent : NotifyEvent
{
    public Dragons5Proto.SC_SUBS_BROAD_CHANGE_BET betChange;
}

public class BirdsPartyBetChangedEvent : NotifyEvent
{
    public BirdsPartyProto.SC_SUBS_BROAD_CHANGE_BET betChange;
}

public class AduQDealingEvent : NotifyEvent
{
    public AduQProto.SC_SUBS_GAME_DEALING dealing;
}

public class DaduDealingEvent : NotifyEvent
{
    public DaduProto.SC_SUBS_GAME_DEALING dealing;
}

public class SakongDealingEvent : NotifyEvent
{
    public SAKONGProto.SC_SUBS_GAME_DEALING dealing;
}

/// <summary>
/// Unlike the other subclasses, which carry one payload each, this one carries both SicBo payloads.
/// </summary>
public class SicboEvent : NotifyEvent
{
    public SICBOProto.SC_SUBS_SEND_BET_CLEAR betClear;
    public SICBOProto.SC_SUBS_GAME_RESULET gameResult;
}

public class CashCoveStartEvent : NotifyEvent
{
    public CashCoveProto.SC_SUBS_GAME_START gameStart;
}

public class NostrumLeaveEvent : NotifyEvent
{
    public NostrumProto.SC_SUBS_LEAVE leave;
}

public class DominoLastCardEvent : NotifyEvent
{
    public DominoProto.SC_SUBS_SHOW_LAST_CARD lastCard;
}
