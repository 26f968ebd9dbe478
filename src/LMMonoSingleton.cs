using UnityEngine;

/// <summary>
/// One instance per type, made on first use on a GameObject named after the type.
/// </summary>
public class LMMonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_Instance;

    public static T GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
        }
        return m_Instance;
    }
}
