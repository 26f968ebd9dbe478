// The host's part, as the engine would play it: sets the package id from the first argument,
// creates the boot object with GameStartup on it, and runs frames while connected. Each event
// sent on channel 9 is printed, one line each.
using System;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Application.identifier = args.Length > 0 ? args[0] : string.Empty;
        new GameObject("Boot").AddComponent<GameStartup>();
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddListener(9, _event =>
            Console.WriteLine("event: " + _event.GetType().Name + " " + JsonUtility.ToJson(_event)));
        do
        {
            EngineLoop.Step(0.02f);
            Thread.Sleep(20);
        }
        while (GameNetwork.currentState == NetworkState.Connected);
    }
}
