// Stand-in for Unity's UI and event system: only the members that the game's scripts call.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class GraphicRaycaster : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
}
