using System.Collections.Generic;
using DominoProto;
using PointGame;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class RevealTests
{
    /// <summary>
    /// Two pots: the first with the given notice type, the second with 1. Jackpots go to chars 3
    /// and 7, and 7 is the account that Control sets.
    /// </summary>
    private static SC_SUBS_COMP_CARDS_RES Result(int firstNotice, long jackpot)
    {
        return new SC_SUBS_COMP_CARDS_RES
        {
            GameResult = new[] { new PotCmpRes { winNoticeType = firstNotice }, new PotCmpRes { winNoticeType = 1 } },
            AllPlayerCmpRes = new[] { new CmpPlayer() },
            AllJackpotWinRes = new[] { new JackpotRes { CharId = 3, winJetton = 500000 }, new JackpotRes { CharId = 7, winJetton = jackpot } },
        };
    }

    private static UIPointResultControl Control(List<string> log)
    {
        // Localized text must be loaded and the current account set before the control is created.
        LMMonoSingleton<LocManager>.GetInstance().Init();
        Host.SetAccount(7, 0);
        UIPointResultControl _control = new GameObject("Result").AddComponent<UIPointResultControl>();
        _control.OnShowPlayerCard = _result => log.Add("cards");
        // Reads the sound manager's AudioSource when a pot is shown, so each pot entry names the
        // clip that was playing.
        _control.OnShowPot = (_pot, _last) => log.Add("pot" + (_last ? " last" : "") + " " + Clip());
        _control.OnEnd = () => log.Add("end");
        _control.OnShowJackPotWin = _jackpot => log.Add("jackpot " + _jackpot.CharId);
        _control.OnSetFinalJetton = _players => log.Add("chips");
        return _control;
    }

    private static string Clip()
    {
        return LMMonoSingleton<SoundManager>.GetInstance().GetComponent<AudioSource>().clip.name;
    }

    [Fact]
    public void RevealShowsCardsThenOnePotEveryFourSecondsThenTheEnd()
    {
        List<string> _log = new List<string>();
        UIPointResultControl _control = Control(_log);
        // ShowResult logs the cards at once, in the same call, before any frame.
        _control.ShowResult(Result(1, 100000), RootForPointGame.GetInstance());

        Assert.Equal(new[] { "cards" }, _log);
        Host.Frames(3.8f);
        // After about 3.8 s no pot has shown yet.
        Assert.Single(_log);
        Host.Frames(8.5f);
        // Only char 7, the current account, gets a jackpot entry; the 500000 win of char 3 is
        // never logged.
        Assert.Equal(new[] { "cards", "pot domino_big_win", "pot last domino_big_win", "end", "jackpot 7", "chips" }, _log);
        _control.Stop();
        _control.SettleFinalJetton();
        // Stop and SettleFinalJetton after the reveal has ended add nothing, since the chips were
        // already settled once.
        Assert.Equal(6, _log.Count);
    }

    [Fact]
    public void NoticeZeroSkipsTheCardsAndStopSettlesOnce()
    {
        List<string> _log = new List<string>();
        UIPointResultControl _control = Control(_log);
        // With notice type 0 and StartResult, no "cards" entry is logged; the first pot arrives
        // within 4.3 s.
        _control.StartResult(Result(0, 99999), RootForPointGame.GetInstance());

        Host.Frames(4.3f);
        Assert.Equal(new[] { "pot domino_win" }, _log);
        _control.Stop();
        // Stopping mid-reveal and settling logs "chips" once; the next 9 s add no pot, end or
        // jackpot.
        _control.SettleFinalJetton();
        Host.Frames(9f);
        Assert.Equal(new[] { "pot domino_win", "chips" }, _log);
    }

    [Fact]
    public void WithoutAJackpotListThePotsStillShow()
    {
        List<string> _log = new List<string>();
        UIPointResultControl _control = Control(_log);
        SC_SUBS_COMP_CARDS_RES _result = Result(0, 0);
        _result.AllJackpotWinRes = null;
        _control.StartResult(_result, RootForPointGame.GetInstance());

        // With a null jackpot list there is no jackpot entry, but the end and the chip settlement
        // still follow.
        Host.Frames(12.5f);
        Assert.Equal(new[] { "pot domino_win", "pot last domino_win", "end", "chips" }, _log);
    }

    [Fact]
    public void TwoClicksWithinTheIntervalAreADoubleClick()
    {
        Point3DCardClick _click = new GameObject("Card").AddComponent<Point3DCardClick>();
        int _doubles = 0;
        _click.DoubleClicked = () => _doubles++;

        _click.EnableDoubleClick();
        ExecuteEvents.Click(_click.gameObject);
        Host.Frames(0.1f);
        ExecuteEvents.Click(_click.gameObject);
        // Clicks about 0.1 s apart count as a double click.
        Assert.Equal(1, _doubles);

        // A late click becomes a new first click.
        ExecuteEvents.Click(_click.gameObject);
        Host.Frames(0.3f);
        ExecuteEvents.Click(_click.gameObject);
        Host.Frames(0.1f);
        ExecuteEvents.Click(_click.gameObject);
        // A gap of about 0.3 s is too long and a gap of 0.1 s is within the window, so the window
        // lies between the two.
        Assert.Equal(2, _doubles);

        _click.DisableDoubleClick();
        ExecuteEvents.Click(_click.gameObject);
        ExecuteEvents.Click(_click.gameObject);
        // Once disabled, even two clicks with no frame between them do not count.
        Assert.Equal(2, _doubles);
        // ArmDoubleClick turns detection back on.
        _click.ArmDoubleClick();
        ExecuteEvents.Click(_click.gameObject);
        ExecuteEvents.Click(_click.gameObject);
        Assert.Equal(3, _doubles);
    }
}
