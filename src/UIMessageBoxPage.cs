using UnityEngine;
using UnityEngine.UI;

public enum MessageBoxStyle
{
    OK,
}

public enum MessageBoxResult
{
    OK,
}

public delegate void MessageBoxHandler(MessageBoxResult result);

/// <summary>
/// A dialog with a title, a text and an OK button.
/// </summary>
public class UIMessageBoxPage : MonoBehaviour
{
    internal string m_Title;
    internal string m_Text;

    public void Show(MessageBoxStyle style, string title, string text, MessageBoxHandler handler)
    {
        m_Title = title;
        m_Text = text;
        gameObject.AddComponent<Button>().onClick = () => handler(MessageBoxResult.OK);
    }
}
