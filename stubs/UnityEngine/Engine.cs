// Stand-in for the game engine's player loop (UnityEngine), not an engine: it builds scenes the
// host registers by name and steps frames with a fixed deltaTime (no wall clock, so runs repeat).
// Per frame: pending Starts, Updates, coroutines, then destroys and a requested scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;

namespace UnityEngine {
    public static class Engine {
        /// <summary>Unscaled seconds per frame.</summary>
        public static float frameTime = 1 / 30f;
        /// <summary>Scene builders by name; Application.LoadLevel runs them.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static int frame;
        static int building;

        /// <summary>
        /// A prefab: an object outside the scene that gets no Awake, Start or Update until
        /// instantiated. Children parented under it are part of it.
        /// </summary>
        public static GameObject Prefab(string name) {
            GameObject go = new GameObject(name);
            go.asset = true;
            return go;
        }

        /// <summary>
        /// No FixedUpdate or LateUpdate is ever sent here, unlike Unity's player loop, which runs
        /// both each frame around Update.
        /// </summary>
        public static void Step() {
            frame++;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Behaviour b in Behaviours().ToList()) {
                if (!b.started && Runs(b)) {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (Behaviour b in Behaviours().ToList()) {
                if (b.started && Runs(b)) {
                    Send(b, "Update");
                }
            }
            foreach (Coroutine co in coroutines.ToList()) {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) {
                    coroutines.Remove(co);
                } else if (frame >= co.resumeFrame && Time.time >= co.resumeAt && !Advance(co)) {
                    coroutines.Remove(co);
                }
            }
            foreach (Object obj in destroyQueue.ToList()) {
                DestroyNow(obj);
            }
            destroyQueue.Clear();
            if (pendingScene != null) {
                LoadScene();
            }
        }

        public static void Run(float seconds) {
            RunUntil(() => false, seconds);
        }

        /// <summary>Steps frames until done() holds or maxSeconds of frames have run.</summary>
        public static bool RunUntil(Func<bool> done, float maxSeconds) {
            for (float t = 0; !done() && t < maxSeconds; t += frameTime) {
                Step();
            }
            return done();
        }

        /// <summary>Destroys every object and clears time, prefs and scenes.</summary>
        public static void Reset() {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) {
                DestroyNow(go);
            }
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            Scenes.Clear();
            pendingScene = null;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            PlayerPrefs.DeleteAll();
            Advertisements.Advertisement.initialized = false;
        }

        internal static void RequestScene(string name) {
            pendingScene = name;
        }

        static void LoadScene() {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.persistent && !o.asset).ToList()) {
                DestroyNow(go);
            }
            // A scene name that was never registered throws KeyNotFoundException here, whereas
            // Unity logs an error and loads nothing.
            Scenes[name]();
            foreach (Behaviour b in Behaviours().ToList()) {
                Send(b, "OnLevelWasLoaded");
            }
        }

        static bool Runs(Behaviour b) {
            return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        static IEnumerable<Behaviour> Behaviours() {
            return LiveComponents().OfType<Behaviour>();
        }

        internal static IEnumerable<Component> LiveComponents() {
            return objects.Where(go => !go.destroyed && !IsAsset(go) && go.activeInHierarchy).SelectMany(go => go.components);
        }

        static bool IsAsset(GameObject go) {
            return go.Root().asset;
        }

        internal static List<GameObject> Tree(GameObject go) {
            List<GameObject> list = new List<GameObject> { go };
            foreach (Transform child in go.transform.children) {
                list.AddRange(Tree(child.gameObject));
            }
            return list;
        }

        internal static void Attach(GameObject go, Component component) {
            component.gameObject = go;
            go.components.Add(component);
        }

        /// <summary>Calls Awake once on each component of the active part of the tree.</summary>
        internal static void Awaken(GameObject go) {
            if (building > 0 || go.destroyed || IsAsset(go) || !go.activeInHierarchy) {
                return;
            }
            foreach (GameObject g in Tree(go).Where(g => g.activeInHierarchy)) {
                foreach (Component c in g.components.ToList()) {
                    if (!c.awoken) {
                        c.awoken = true;
                        Send(c, "Awake");
                    }
                }
            }
        }

        static void Send(Component c, string message) {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method)) {
                for (Type t = type; t != null && method == null; t = t.BaseType) {
                    // Only parameterless methods are found, so a script's OnLevelWasLoaded(int
                    // level), the form Unity calls with the scene index, is never invoked by this
                    // stub.
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, message)] = method;
            }
            if (method == null) {
                return;
            }
            object result;
            try {
                result = method.Invoke(c, null);
            } catch (TargetInvocationException e) {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (result is IEnumerator routine) {
                StartCoroutine((MonoBehaviour)c, routine);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            if (Advance(co)) {
                coroutines.Add(co);
            }
            return co;
        }

        static bool Advance(Coroutine co) {
            if (!co.routine.MoveNext()) {
                return false;
            }
            co.resumeFrame = frame + 1;
            // Any yielded value other than WaitForSeconds waits exactly one frame here; in Unity,
            // WaitForEndOfFrame resumes later in the same frame and a yielded nested coroutine
            // waits until that coroutine finishes.
            co.resumeAt = co.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }

        internal static void Destroy(Object obj) {
            if (obj) {
                destroyQueue.Add(obj);
            }
        }

        static void DestroyNow(Object obj) {
            if (obj.destroyed) {
                return;
            }
            if (obj is Component component) {
                Release(component);
                component.gameObject.components.Remove(component);
                return;
            }
            obj.destroyed = true;
            if (!(obj is GameObject go)) {
                return;
            }
            go.transform.parent?.children.Remove(go.transform);
            foreach (GameObject g in Tree(go)) {
                foreach (Component c in g.components) {
                    Release(c);
                }
                g.destroyed = true;
                objects.Remove(g);
            }
        }

        static void Release(Component c) {
            if (c.awoken) {
                Send(c, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>
        /// Copies the object's game object with its children and components: public fields are
        /// copied, arrays, lists and events too, and references into the original point into the copy.
        /// </summary>
        internal static Object Clone(Object original) {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy;
            building++;
            try {
                copy = CopyTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList()) {
                    if (pair.Key is Component c) {
                        CopyFields(c, (Component)pair.Value, map);
                    }
                }
            } finally {
                building--;
            }
            copy.name = source.name + "(Clone)";
            Awaken(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
            GameObject copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            copy.transform.SetParent(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1)) {
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                Attach(copy, cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children.ToList()) {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map) {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType) {
                // Only public, non-readonly fields are copied; Unity's Instantiate also copies
                // private fields marked SerializeField and deep-copies nested serializable class
                // instances, which here stay shared by reference.
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
                    if (!field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly) {
                        field.SetValue(copy, Remap(field.GetValue(source), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map) {
            if (value is Object o) {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array) {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType) {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            if (value is UnityEventBase unityEvent) {
                return unityEvent.CopyFor(target => Remap(target, map));
            }
            return value;
        }
    }

    public class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal float resumeAt;
    }
}
