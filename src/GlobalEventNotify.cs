/*
 * Keeps one multicast delegate per integer channel. SendMsg calls each listener of the channel in
 * turn on the caller's thread and drops events for a channel that has none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands each event to the listeners of its channel.
/// </summary>
public class GlobalEventNotify : LMMonoSingleton<GlobalEventNotify>
{
    private readonly Dictionary<int, Action<NotifyEvent>> m_Listeners = new Dictionary<int, Action<NotifyEvent>>();

    public void AddListener(int channel, Action<NotifyEvent> listener)
    {
        Action<NotifyEvent> _listeners;
        m_Listeners.TryGetValue(channel, out _listeners);
        // A missing channel leaves _listeners null, and null plus a delegate is that delegate
        // alone; adding the same listener twice makes it run twice.
        m_Listeners[channel] = _listeners + listener;
    }

    public void SendMsg(int channel, NotifyEvent evt)
    {
        Action<NotifyEvent> _listeners;
        if (m_Listeners.TryGetValue(channel, out _listeners))
        {
            _listeners(evt);
        }
    }
}
