// Stand-in for the engine's UI, event system and scene manager: the members the game's scripts
// call, holding state only.
using System;

namespace UnityEngine.UI
{
    /// <summary>
    /// A button with nothing to press: a click is a call to onClick.
    /// </summary>
    public class Button : Component
    {
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only the namespace is used by the scripts; there are no scenes here.
    /// </summary>
    public static class SceneManager
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    /// <summary>
    /// Delivers a pointer click to the click handlers on the object, as the event system does.
    /// </summary>
    public static class ExecuteEvents
    {
        public static void Click(GameObject target)
        {
            PointerEventData _eventData = new PointerEventData();
            foreach (Component _component in target.m_Components.ToArray())
            {
                IPointerClickHandler _handler = _component as IPointerClickHandler;
                if (_handler != null)
                {
                    _handler.OnPointerClick(_eventData);
                }
            }
        }
    }
}
