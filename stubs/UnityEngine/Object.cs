// Stand-in for the game engine's object model (UnityEngine): objects, game objects, components
// and transforms. No engine is rebuilt; Engine.cs runs the lifecycle the scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) {
            return (object)o == null || o.destroyed;
        }

        public static implicit operator bool(Object o) {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b) {
            if (IsNull(a) || IsNull(b)) {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            return base.Equals(other);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public static Object Instantiate(Object original) {
            return Engine.Clone(original);
        }

        public static void Destroy(Object obj) {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object obj) {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            // For an object that has a parent, the whole root tree is kept across loads here,
            // whereas Unity ignores the call with a warning unless the object is a root.
            go.Root().persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object {
            return Engine.LiveComponents().OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        internal bool asset;
        bool active = true;

        public GameObject() : this("New Game Object") {
        }

        public GameObject(string name) {
            this.name = name;
            Engine.Attach(this, new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf {
            get { return active; }
        }

        public bool activeInHierarchy {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal GameObject Root() {
            Transform t = transform;
            while (t.parent != null) {
                t = t.parent;
            }
            return t.gameObject;
        }

        public void SetActive(bool value) {
            active = value;
            Engine.Awaken(this);
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            Engine.Attach(this, component);
            Engine.Awaken(this);
            return component;
        }

        public T[] GetComponentsInChildren<T>() {
            // Components on inactive children are included here, unlike Unity's parameterless
            // GetComponentsInChildren, which skips inactive objects unless includeInactive is
            // true.
            return Engine.Tree(this).SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        internal bool awoken;
        internal bool started;

        public Transform transform {
            get { return gameObject.transform; }
        }

        public override string name {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) {
            return Engine.StartCoroutine(this, routine);
        }
    }

    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject, new() {
            return new T();
        }
    }

    /// <summary>
    /// Position and rotation relative to the parent; scale does not affect positions.
    /// </summary>
    public class Transform : Component, IEnumerable {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 localEulerAngles {
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public void SetParent(Transform newParent) {
            if (parentTransform != null) {
                parentTransform.children.Remove(this);
            }
            // localPosition and localRotation are kept, so the world position moves with the new
            // parent, unlike Unity's SetParent(parent), which keeps the world position by default.
            parentTransform = newParent;
            if (newParent != null) {
                newParent.children.Add(this);
            }
            Engine.Awaken(gameObject);
        }

        public void SetAsLastSibling() {
            if (parent != null) {
                parent.children.Remove(this);
                parent.children.Add(this);
            }
        }

        public void Translate(Vector3 translation) {
            position += rotation * translation;
        }

        public IEnumerator GetEnumerator() {
            return children.ToList().GetEnumerator();
        }
    }
}
