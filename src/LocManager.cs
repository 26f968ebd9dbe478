using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum LOC_KEY
{
    KEY_NOTICE_TITLE = 12,
}

public enum DominoTextKey
{
    DOMINO_WIN,
    DOMINO_BIG_WIN,
}

/// <summary>
/// The string table: strings.txt, one KEY=text line per key.
/// </summary>
public class LocManager : LMMonoSingleton<LocManager>
{
    private readonly Dictionary<string, string> m_Strings = new Dictionary<string, string>();

    public void Init()
    {
        m_Strings.Clear();
        foreach (string _line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "strings.txt")))
        {
            int _split = _line.IndexOf('=');
            if (_split > 0)
            {
                m_Strings[_line.Substring(0, _split)] = _line.Substring(_split + 1);
            }
        }
    }

    public string GetString(LOC_KEY key)
    {
        return Lookup(key.ToString());
    }

    /// <summary>
    /// The text of a domino key: the name of its sound clip.
    /// </summary>
    public string bun(DominoTextKey key)
    {
        return Lookup(key.ToString());
    }

    private string Lookup(string key)
    {
        string _text;
        return m_Strings.TryGetValue(key, out _text) ? _text : string.Empty;
    }
}
