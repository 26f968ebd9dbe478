/*
 * Startup of the game manager is checked here. The tests cover settings read from config, the
 * network link, localized text, and which channel row a package id picks. They also cover how
 * notice boxes and tips go on and off the message-box stack. Only the first test boots through the
 * host and its socket. The others set Application.identifier or call Init directly on the same
 * singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    /// <summary>
    /// The singleton is shared by every test, and tests do not run in parallel.
    /// </summary>
    private static GameManager Game
    {
        get { return LMMonoSingleton<GameManager>.GetInstance(); }
    }

    [Fact]
    public void StartReadsTheSettingsInitsAndPicksTheRow()
    {
        Host.Boot("com.cardgame.channel.two.test");

        // 9500 is the port from config.json, the same one Host.Boot listens on.
        Assert.Equal(9500, Game.GetConfig().port);
        Assert.Equal(NetworkState.Connected, GameNetwork.currentState);
        Assert.Equal("Notice", LMMonoSingleton<LocManager>.GetInstance().GetString(LOC_KEY.KEY_NOTICE_TITLE));
        // Assert.Same shows that the row array itself is returned: "com.cardgame.channel.two.test"
        // picks row 1 of the channel table.
        Assert.Same(ChannelTable.Game_ID_Name[1], Game.GetActiveChannelIds());
        Assert.True(Game.HasGameInstalled("6"));
        Assert.False(Game.HasGameInstalled("1"));
        Assert.True(Game.ContainsActiveChannel("3"));
        Assert.False(Game.ContainsActiveChannel("9"));
    }

    /// <summary>
    /// A ".test" suffix picks the same row as the bare id, and an unknown package falls back to row
    /// 0 of the platform table.
    /// </summary>
    [Theory]
    [InlineData("com.cardgame.channel.one", true, 0)]
    [InlineData("com.cardgame.channel.one.test", true, 0)]
    [InlineData("com.cardgame.platform.lite", false, 1)]
    [InlineData("com.cardgame.platform.lite.test", false, 1)]
    [InlineData("com.unknown.package", false, 0)]
    public void LookupOrderPicksTheRow(string identifier, bool channel, int row)
    {
        // Set before Init, which reads it, and without Boot, so no connection is made.
        Application.identifier = identifier;
        Game.Init();

        Assert.Same((channel ? ChannelTable.Game_ID_Name : PlatformTable.Game_ID_Name)[row], Game.GetActiveChannelIds());
    }

    [Fact]
    public void ResolveLocalizedText()
    {
        Game.Init();

        Assert.Equal("", GameManager.ResolveLocalizedText(null));
        Assert.Equal("", GameManager.ResolveLocalizedText(""));
        // Null, empty and "0" all give an empty string.
        Assert.Equal("", GameManager.ResolveLocalizedText("0"));
        Assert.Equal("Notice", GameManager.ResolveLocalizedText(((int)LOC_KEY.KEY_NOTICE_TITLE).ToString()));
        // A number is looked up as a LOC_KEY; any other text comes back unchanged.
        Assert.Equal("Hello", GameManager.ResolveLocalizedText("Hello"));
    }

    [Fact]
    public void NoticeBoxReplacesTheSystemBoxAndOkClosesIt()
    {
        Game.Init();
        int _boxes = GameNetwork.m_BoxStack.Count;
        GameManager.ShowNotice("First", GameManager.NoticeType.enType_Box);
        GameManager.ShowNotice("Timeout", GameManager.NoticeType.enType_Box, "Error:");

        // The second box replaces the first instead of stacking, so the stack grows by one.
        Assert.Equal(_boxes + 1, GameNetwork.m_BoxStack.Count);
        GameObject _box = GameNetwork.m_BoxStack[_boxes];
        Assert.Equal(GameNetwork.BOX_MESSAGE_SYSTEM_BOX, GameNetwork.GetCurrentBoxStack());
        Assert.Equal("Notice", _box.GetComponent<UIMessageBoxPage>().m_Title);
        // The optional prefix is joined to the front of the text, and the title is the localized
        // notice title.
        Assert.Equal("Error:Timeout", _box.GetComponent<UIMessageBoxPage>().m_Text);
        // The box's button acts as OK: calling onClick pops the box off the stack.
        _box.GetComponent<Button>().onClick();
        Assert.Equal(_boxes, GameNetwork.m_BoxStack.Count);
    }

    [Fact]
    public void TipReplacesTheTipOnTopAndGoesAwayAfterItsSecond()
    {
        Game.Init();
        int _boxes = GameNetwork.m_BoxStack.Count;
        GameManager.ShowNotice("Hello", GameManager.NoticeType.enType_Tip);
        GameManager.ShowNotice("12", GameManager.NoticeType.enType_Tip);

        Assert.Equal(_boxes + 1, GameNetwork.m_BoxStack.Count);
        // The second tip replaces the first, and its "12" is resolved as a localized key, giving
        // "Notice".
        Assert.Equal("Notice", GameNetwork.m_BoxStack[_boxes].GetComponent<UITipsPage>().m_Text);
        Host.Frames(0.5f);
        Assert.Equal(GameNetwork.BOX_MESSAGE_TIP_SYSTEM_BOX, GameNetwork.GetCurrentBoxStack());
        Host.Frames(0.7f);
        // The tip is still on top at 0.5 s and gone from the stack by about 1.2 s.
        Assert.Equal(_boxes, GameNetwork.m_BoxStack.Count);
    }
}
