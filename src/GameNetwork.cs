using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

public enum CommandType
{
    CMD_GAME_MESSAGE = 100,
}

public enum NetworkState
{
    None,
    Connected,
    Closed,
}

/// <summary>
/// The connection to the game's server (one JSON message per line), the handlers of the game
/// messages, and the stack of notice boxes.
/// </summary>
public static class GameNetwork
{
    public const string BOX_MESSAGE_SYSTEM_BOX = "MessageSystemBox";
    public const string BOX_MESSAGE_TIP_SYSTEM_BOX = "MessageTipSystemBox";

    public static NetworkState currentState = NetworkState.None;

    private static readonly Dictionary<string, Action<NetMessage>> m_GameHandlers = new Dictionary<string, Action<NetMessage>>();
    internal static readonly List<GameObject> m_BoxStack = new List<GameObject>();
    private static ConcurrentQueue<string> m_Received = new ConcurrentQueue<string>();

    /// <summary>
    /// Connects and reads the server's lines on a thread of their own; Update hands them on.
    /// </summary>
    public static void Connect(string host, int port)
    {
        ConcurrentQueue<string> _received = new ConcurrentQueue<string>();
        m_Received = _received;
        StreamReader _reader = NetworkSender.Connect(host, port);
        SetState(NetworkState.Connected, true);
        Thread _thread = new Thread(() =>
        {
            try
            {
                string _line;
                while ((_line = _reader.ReadLine()) != null)
                {
                    _received.Enqueue(_line);
                }
            }
            catch (IOException)
            {
            }
            // null marks the end of the connection.
            _received.Enqueue(null);
        });
        _thread.IsBackground = true;
        _thread.Start();
    }

    /// <summary>
    /// Runs on the main thread: each received game message goes to the handler registered for its
    /// game id and sub-command.
    /// </summary>
    public static void Update()
    {
        string _line;
        while (m_Received.TryDequeue(out _line))
        {
            if (_line == null)
            {
                SetState(NetworkState.Closed, true);
                continue;
            }
            NetMessage _message = new NetMessage(_line);
            ClientProto.SC_CMD_GAME_MESSAGE _head = _message.Parse<ClientProto.SC_CMD_GAME_MESSAGE>();
            Action<NetMessage> _handler;
            if (_head.cmd == (int)CommandType.CMD_GAME_MESSAGE && _head.body != null
                && m_GameHandlers.TryGetValue(_head.body.gameid + "/" + _head.body.subcmd, out _handler))
            {
                _handler(_message);
            }
        }
    }

    public static void RegisterGameHandler(string gameId, int subCmd, Action<NetMessage> handler)
    {
        m_GameHandlers[gameId + "/" + subCmd] = handler;
    }

    /// <summary>
    /// Sends a game's payload inside the game-message envelope.
    /// </summary>
    public static void SendCmd(CommandType cmd, string gameId, int subCmd, string json)
    {
        ClientProto.SC_CMD_GAME_MESSAGE _message = new ClientProto.SC_CMD_GAME_MESSAGE();
        _message.cmd = (int)cmd;
        _message.body = new ClientProto.SC_CMD_GAME_MESSAGE_body();
        _message.body.gameid = gameId;
        _message.body.subcmd = subCmd;
        _message.body.privatedata = json;
        NetworkSender.SendMsg(JsonUtility.ToJson(_message), false);
    }

    public static void SetState(NetworkState state, bool log)
    {
        currentState = state;
        if (log)
        {
            Debug.Log("network state: " + state);
        }
    }

    /// <summary>
    /// Puts a new box with its page on top of the stack.
    /// </summary>
    public static GameObject PushBox(string name, bool dontDestroyOnLoad)
    {
        GameObject _box = new GameObject(name);
        if (name == BOX_MESSAGE_TIP_SYSTEM_BOX)
        {
            _box.AddComponent<UITipsPage>();
        }
        else
        {
            _box.AddComponent<UIMessageBoxPage>();
        }
        m_BoxStack.Add(_box);
        return _box;
    }

    /// <summary>
    /// Removes and destroys the uppermost box of that name, wherever it is in the stack.
    /// </summary>
    public static void PopBox(string name)
    {
        int _index = m_BoxStack.FindLastIndex(_box => _box.name == name);
        if (_index >= 0)
        {
            GameObject.Destroy(m_BoxStack[_index]);
            m_BoxStack.RemoveAt(_index);
        }
    }

    /// <summary>
    /// The name of the box on top, empty when there is none.
    /// </summary>
    public static string GetCurrentBoxStack()
    {
        return m_BoxStack.Count == 0 ? string.Empty : m_BoxStack[m_BoxStack.Count - 1].name;
    }
}
