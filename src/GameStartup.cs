using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The boot scene's component: reads config.json, starts GameManager and connects to the server,
/// then hands the received server messages to their handlers every frame.
/// </summary>
public class GameStartup : MonoBehaviour
{
    void Start()
    {
        JsonConfigData _config = JsonUtility.FromJson<JsonConfigData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "config.json")));
        LMMonoSingleton<GameManager>.GetInstance().AssignConfigData(_config);
        LMMonoSingleton<GameManager>.GetInstance().Init();
        GameNetwork.Connect(_config.host, _config.port);
    }

    void Update()
    {
        GameNetwork.Update();
    }
}
