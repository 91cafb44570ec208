// Stand-in for the game engine's UI (UnityEngine.UI, UnityEngine.EventSystems): plain
// components that hold what the scripts set; nothing is drawn.
namespace UnityEngine.UI {
    public class Graphic : MonoBehaviour {
        public Color color = Color.white;
    }

    public class Text : Graphic {
        public string text = "";
    }

    public class Image : Graphic {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour {
        public Image image;
    }
}

namespace UnityEngine.EventSystems {
    public class EventSystem : MonoBehaviour {
    }
}
