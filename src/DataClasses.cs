/// <summary>
/// The logged-in player.
/// </summary>
public class AccountInfo
{
    public int charId;
    public int chair;
}

/// <summary>
/// config.json: where the game's server is.
/// </summary>
public class JsonConfigData
{
    public string host;
    public int port;
}

public class AssetBundleJson
{
}
