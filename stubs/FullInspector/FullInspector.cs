// Stand-in for the FullInspector editor plug-in: its base classes only; there is no inspector.
namespace FullInspector {
    public class BaseBehavior : UnityEngine.MonoBehaviour {
    }

    public class BaseScriptableObject : UnityEngine.ScriptableObject {
    }
}

namespace FullInspector.Internal {
    public class fiPropertyDrawerMonoBehaviorContainer<T> : UnityEngine.MonoBehaviour {
    }
}
