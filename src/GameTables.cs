/// <summary>
/// Package ids of the channel builds. Test_Game_ID[i] and Game_ID[i] share row i of Game_ID_Name,
/// the game ids that build holds.
/// </summary>
public static class ChannelTable
{
    public static string[] Game_ID = { "com.cardgame.channel.one", "com.cardgame.channel.two" };
    public static string[] Test_Game_ID = { "com.cardgame.channel.one.test", "com.cardgame.channel.two.test" };
    public static string[][] Game_ID_Name = { new string[] { "1", "2", "5" }, new string[] { "3", "5", "6" } };
}

/// <summary>
/// Package ids of the platform builds; row 0 of Game_ID_Name also serves unknown packages.
/// </summary>
public static class PlatformTable
{
    public static string[] Game_ID = { "com.cardgame.platform.main", "com.cardgame.platform.lite" };
    public static string[] Test_Game_ID = { "com.cardgame.platform.main.test", "com.cardgame.platform.lite.test" };
    public static string[][] Game_ID_Name = { new string[] { "5" }, new string[] { "4", "5", "7", "8", "9" } };
}
