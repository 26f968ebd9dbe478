using UnityEngine;

/// <summary>
/// One line received from the server.
/// </summary>
public class NetMessage
{
    private readonly string m_Json;

    public NetMessage(string json)
    {
        m_Json = json;
    }

    public T Parse<T>()
    {
        return JsonUtility.FromJson<T>(m_Json);
    }
}
