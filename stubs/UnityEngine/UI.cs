// Stand-in for Unity 4.6's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems), not the
// real ones: an image and a text that keep what they are given, and the event system's touch
// queries, answered from the touches the host sets.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        // The button the host's touch is on.
        public GameObject currentSelectedGameObject;

        // Every touch the host makes is on a screen button.
        public bool IsPointerOverGameObject(int pointerId)
        {
            return Host.touches.Exists(t => t.fingerId == pointerId);
        }
    }
}
