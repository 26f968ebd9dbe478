/*
 * Holds the session state shared across the game (current account, JSON config, asset bundle
 * config, first-login, sound and startup-step flags) and starts the localization, login and lobby
 * managers. It also works out which game-info row applies to the running app by matching the
 * package identifier against channel and platform tables. It shows localized notices through the
 * GameNetwork box stack as well. Init must run before HasGameInstalled, because m_GameInfo stays
 * null until GetGameIDAndName sets it, and reading its Length would then throw.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class GameManager : LMMonoSingleton<GameManager>
{
    public bool mFirstLogin = false;
    private string m_PendingMessage = string.Empty;
    private AccountInfo m_CurrentAccount;
    private JsonConfigData m_JsonConfigData;
    private AssetBundleJson m_AssetBundleJson;
    /// <summary>
    /// Starts at 2 and changes only through SetStartupStep.
    /// </summary>
    private int m_StartupStep = 2;
    private bool m_SoundEnabled = true;

    public enum NoticeType
    {
        enType_Box,
        enType_Tip,
    }
    /// <summary>
    /// After SetupGameInfo runs, this field and m_ChannelTags point at the same array, so changing
    /// an element through one is seen through the other.
    /// </summary>
    private string[] m_GameInfo;
    private string[] m_ChannelTags;

    public GameManager()
    {
    }
    /// <summary>
    /// Starts localization, then login, then lobby, and resolves the game-info row last; the
    /// channel queries below depend on that last step.
    /// </summary>
    public void Init()
    {
        LMMonoSingleton<LocManager>.GetInstance().Init();
        LMMonoSingleton<LoginManager>.GetInstance().Init();
        LMMonoSingleton<LobbyManager>.GetInstance().Init();
        GetGameIDAndName();
    }

    /// <summary>
    /// Returns an empty string for null, empty or "0". A numeric string such as "12" is looked up
    /// as LOC_KEY 12 in LocManager, and "-3" also parses and is looked up. Any other text, such as
    /// "Hello", is returned unchanged.
    /// </summary>
    public static string ResolveLocalizedText(string strLocKey)
    {
        if (string.IsNullOrEmpty(strLocKey))
            return string.Empty;

        string strText = string.Empty;
        if(strLocKey != "0")
        {
            int nLocKey = 0;
            if(int.TryParse(strLocKey,out nLocKey))
            {
                strText = LMMonoSingleton<LocManager>.GetInstance().GetString((LOC_KEY)nLocKey);
            }
            else
            {
                strText = strLocKey;
            }
        }

        return strText;
    }
    /// <summary>
    /// Searches four lists in a fixed order: ChannelTable.Game_ID, ChannelTable.Test_Game_ID,
    /// PlatformTable.Game_ID and PlatformTable.Test_Game_ID. The first match wins, and its index
    /// selects a row of that table's Game_ID_Name, so each ID list must stay index-aligned with its
    /// name table. If nothing matches, row 0 of PlatformTable.Game_ID_Name is used.
    /// </summary>
    private void GetGameIDAndName()
    {
        string strPackName = Application.identifier;
        bool binGooglePlay = false;
        for (int i = 0; i < ChannelTable.Game_ID.Length; i++)
        {
            if (ChannelTable.Game_ID[i].CompareTo(strPackName) == 0)
            {
                SetupGameInfo(i, ChannelTable.Game_ID_Name);
                binGooglePlay = true;
                break;
            }
        }
        if (binGooglePlay)
        {
            return;
        }
        binGooglePlay = false;
        for(int i = 0; i < ChannelTable.Test_Game_ID.Length; i++){
            if (ChannelTable.Test_Game_ID[i].CompareTo(strPackName) == 0)
            {
                SetupGameInfo(i, ChannelTable.Game_ID_Name);
                binGooglePlay = true;
                break;
            } 
        }
        if (binGooglePlay)
        {
            return;
        }

        bool bMycardGame = false;
        for (int i = 0; i < PlatformTable.Game_ID.Length; i++)
        {
            if (PlatformTable.Game_ID[i].CompareTo(strPackName) == 0)
            {
                SetupGameInfo(i, PlatformTable.Game_ID_Name);
                bMycardGame = true;
                break;
            }
        }
        if (bMycardGame)
        {
            return;
        }
        bMycardGame = false;
        for (int i = 0; i < PlatformTable.Test_Game_ID.Length; i++)
        {
            if (PlatformTable.Test_Game_ID[i].CompareTo(strPackName) == 0)
            {
                SetupGameInfo(i, PlatformTable.Game_ID_Name);
                bMycardGame = true;
                break;
            }
        }
        if (bMycardGame)
        {
            return;
        }

        SetupGameInfo(0, PlatformTable.Game_ID_Name);
    }
    /// <summary>
    /// Stores a reference to row nIndex rather than a copy. An index past the table's end throws
    /// IndexOutOfRangeException.
    /// </summary>
    private void SetupGameInfo(int nIndex,string[][] game_name)
    {
        m_GameInfo = game_name[nIndex];
        m_ChannelTags = m_GameInfo;
    }
    /// <summary>
    /// Checks for an exact match among the entries of the resolved row (CompareTo returning 0) and
    /// logs the result on every call.
    /// </summary>
    internal bool HasGameInstalled(string strGameId)
    {
        bool bHaveGame = false;
        for (int i = 0; i < m_GameInfo.Length; i++)
        {
            if (m_GameInfo[i].CompareTo(strGameId) == 0)
            {
                bHaveGame = true;
                break;
            }
        }
        Debug.Log("----------------have game --------" + bHaveGame);
        return bHaveGame;
    }
    /// <summary>
    /// Returns false when no channel tags are set, so it never throws before Init. Unlike
    /// HasGameInstalled, it compares with Equals.
    /// </summary>
    internal bool ContainsActiveChannel(string strChannel)
    {
        string[] channelTags = GetChannelTags();
        bool bFound = false;
        if (channelTags != null)
        {
            for (int i = 0; i < channelTags.Length; i++)
            {
                if (channelTags[i].Equals(strChannel))
                {
                    bFound = true;
                    break;
                }
            }
        }
        return bFound;
    }
    /// <summary>
    /// If a box of the same kind is already on top of the stack, it is popped first so the new
    /// notice replaces it. The content follows the same rules as ResolveLocalizedText, except that
    /// null content yields null. strTitle is put in front of the body and is not used as the dialog
    /// title. For example, strTitle "Error: " with content "5" shows "Error: " followed by the text
    /// for LOC_KEY 5. Dialogs always use the KEY_NOTICE_TITLE text as their title.
    /// </summary>
    public static void ShowNotice(string strContent,NoticeType nType,string strTitle = "")
    {
        switch(nType)
        {
            case NoticeType.enType_Box:
                {
                    if(GameNetwork.GetCurrentBoxStack().CompareTo(GameNetwork.BOX_MESSAGE_SYSTEM_BOX)==0)
                    {
                        GameNetwork.PopBox(GameNetwork.BOX_MESSAGE_SYSTEM_BOX);
                    }
                }
                break;
            case NoticeType.enType_Tip:
                {
                    if(GameNetwork.GetCurrentBoxStack().CompareTo(GameNetwork.BOX_MESSAGE_TIP_SYSTEM_BOX)==0)
                    {
                        GameNetwork.PopBox(GameNetwork.BOX_MESSAGE_TIP_SYSTEM_BOX);
                    }
                }
                break;
        }
        string strNoticeTitle = LMMonoSingleton<LocManager>.GetInstance().GetString(LOC_KEY.KEY_NOTICE_TITLE);
        string strText = string.Empty;
        if (strContent != "0")
        {
            int nLocKey = 0;
            if (int.TryParse(strContent, out nLocKey))
            {
                strText = LMMonoSingleton<LocManager>.GetInstance().GetString((LOC_KEY)nLocKey);
            }
            else
            {
                strText = strContent;
            }
        }

        if(!string.IsNullOrEmpty(strTitle))
            strText = strTitle + strText;

        switch (nType)
        {
            case NoticeType.enType_Box:
                NoticeDialogBox(strNoticeTitle, strText);
                break;
            case NoticeType.enType_Tip:
                NoticeTipBox(strText);
                break;
        }
    }
    /// <summary>
    /// Pops any system box before pushing a new one. If the push fails or the component is missing,
    /// it returns without showing anything. Closing the dialog goes through OnNoticeBoxClosed.
    /// </summary>
    private static void NoticeDialogBox(string strTitle, string strText)
    {
        GameNetwork.PopBox(GameNetwork.BOX_MESSAGE_SYSTEM_BOX);
        GameObject boxObject = GameNetwork.PushBox(GameNetwork.BOX_MESSAGE_SYSTEM_BOX, false);
        if (boxObject != null)
        {
            UIMessageBoxPage messageBox = boxObject.GetComponent<UIMessageBoxPage>();
            if (messageBox != null)
            {
                messageBox.Show(MessageBoxStyle.OK, strTitle, strText, new MessageBoxHandler(OnNoticeBoxClosed));
            }
        }
    }
    /// <summary>
    /// Pushes a tip box without popping one first or registering a close callback.
    /// </summary>
    private static void NoticeTipBox(string strText)
    {
        GameObject boxObject = GameNetwork.PushBox(GameNetwork.BOX_MESSAGE_TIP_SYSTEM_BOX, false);
        if (boxObject != null)
        {
            UITipsPage tipsPage = boxObject.GetComponent<UITipsPage>();
            if (tipsPage != null)
            {
                tipsPage.ShowTip(strText, 1f);
            }
        }
    }
    /// <summary>
    /// Pops the system box whatever the result was, which keeps the stack in step with the pushes
    /// in NoticeDialogBox.
    /// </summary>
    private static void OnNoticeBoxClosed(MessageBoxResult result)
    {
        GameNetwork.PopBox(GameNetwork.BOX_MESSAGE_SYSTEM_BOX);
    }


    #region properties    
    /// <summary>
    /// Plain accessors with no validation; they store whatever is passed in, null included.
    /// </summary>
    public AccountInfo GetCurrentAccount()
    {
        return m_CurrentAccount;
    }
    public void SetCurrentAccount(AccountInfo value)
    {
        m_CurrentAccount = value;
    }
    public JsonConfigData GetConfig()
    {
        return m_JsonConfigData;
    }
    public void AssignConfigData(JsonConfigData value)
    {
        m_JsonConfigData = value;
    }
    public AssetBundleJson GetAssetBundleConfig()
    {
        return m_AssetBundleJson;
    }
    public void SetAssetBundleConfig(AssetBundleJson value)
    {
        m_AssetBundleJson = value;
    }
    public bool IsFirstLogin()
    {
        return mFirstLogin;
    }
    public void SetFirstLoginState(bool value)
    {
        mFirstLogin = value;
    }
    public string GetPendingMessage()
    {
        return m_PendingMessage;
    }
    public void SetPendingMessage(string value)
    {
        m_PendingMessage = value;
    }
    public int GetStartupStep()
    {
        return m_StartupStep;
    }
    public void SetStartupStep(int value)
    {
        m_StartupStep = value;
    }
    public bool IsSoundEnabled()
    {
        return m_SoundEnabled;
    }
    public void SetSoundEnabled(bool value)
    {
        m_SoundEnabled = value;
    }
    /// <summary>
    /// Returns the same array as GetChannelTags, not a copy.
    /// </summary>
    internal string[] GetActiveChannelIds()
    {
        return m_GameInfo;
    }
    internal string[] GetChannelTags()
    {
        return m_ChannelTags;
    }
    #endregion
}
