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
        if (Time.time >= m_CloseTime)
        {
            GameNetwork.PopBox(GameNetwork.BOX_MESSAGE_TIP_SYSTEM_BOX);
        }
    }
}
