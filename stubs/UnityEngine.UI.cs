// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): only the
// members the game calls. The host taps world objects only, so the pointer is never over the UI.
namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
    }

    public class Text : Behaviour
    {
        public string text { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        public bool IsPointerOverGameObject()
        {
            return false;
        }
    }
}
