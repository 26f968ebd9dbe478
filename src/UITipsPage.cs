using UnityEngine;

/// <summary>
/// A short text that closes its own box when its time is up.
/// </summary>
public class UITipsPage : MonoBehaviour
{
    internal string m_Text;
    private float m_CloseTime;

    public void ShowTip(string text, float seconds)
    {
        m_Text = text;
        m_CloseTime = Time.time + seconds;
    }

    void Update()
    {
        // Its own box, not the uppermost tip, which may be a newer one.
        if (Time.time >= m_CloseTime && GameNetwork.m_BoxStack.Remove(gameObject))
        {
            Destroy(gameObject);
        }
    }
}
