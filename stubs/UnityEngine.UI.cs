// a stand-in for Unity's UI and event system types that the scripts name: not the engine
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Toggle : Component
    {
        public bool isOn;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
    }
}
