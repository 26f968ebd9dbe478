using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the host's part: the engine's frames, the boot scene, and the server on the port of
/// config.json.
/// </summary>
internal static class Host
{
    private static TcpListener s_Listener;
    internal static StreamWriter ToClient;
    internal static StreamReader FromClient;

    /// <summary>
    /// Starts the game under a package id, as the boot scene would, and accepts its connection.
    /// </summary>
    internal static void Boot(string identifier)
    {
        if (s_Listener == null)
        {
            JsonConfigData _config = JsonUtility.FromJson<JsonConfigData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "config.json")));
            s_Listener = new TcpListener(IPAddress.Loopback, _config.port);
            s_Listener.Start();
        }
        Application.identifier = identifier;
        new GameObject("Boot").AddComponent<GameStartup>();
        EngineLoop.Step(0.02f);
        NetworkStream _stream = s_Listener.AcceptTcpClient().GetStream();
        _stream.ReadTimeout = 5000;
        ToClient = new StreamWriter(_stream) { AutoFlush = true, NewLine = "\n" };
        FromClient = new StreamReader(_stream);
    }

    internal static void Frames(float seconds)
    {
        for (float t = 0f; t < seconds; t += 0.1f)
        {
            EngineLoop.Step(0.1f);
        }
    }

    /// <summary>
    /// Runs frames until the condition holds, for at most five seconds of real time.
    /// </summary>
    internal static void Until(Func<bool> condition)
    {
        DateTime _end = DateTime.Now.AddSeconds(5);
        while (!condition() && DateTime.Now < _end)
        {
            Thread.Sleep(10);
            EngineLoop.Step(0.02f);
        }
        Assert.True(condition());
    }

    internal static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    internal static T Add<T>(string name, float x = 0f) where T : Component
    {
        GameObject _go = new GameObject(name);
        _go.transform.position = new Vector3(x, 0f, 0f);
        return _go.AddComponent<T>();
    }

    internal static void SetAccount(int charId, int chair)
    {
        LMMonoSingleton<GameManager>.GetInstance().SetCurrentAccount(new AccountInfo { charId = charId, chair = chair });
    }
}
