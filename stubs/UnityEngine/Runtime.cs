// Stand-in for the game engine's runtime services (UnityEngine): time, logging, prefs kept in
// memory, scene loading, device info, yield instructions, inspector attributes and the Android
// bridge (calls are recorded and do nothing).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
    public static class Time {
        /// <summary>Scaled seconds since the start.</summary>
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Debug {
        public static void Log(object message) {
            // Messages go to standard error here rather than Unity's console and player log.
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message) {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public static class PlayerPrefs {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) {
            // A key that holds a string makes this cast throw InvalidCastException here, whereas
            // Unity returns the default value.
            return values.TryGetValue(key, out object value) ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value) {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "") {
            return values.TryGetValue(key, out object value) ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value) {
            values[key] = value;
        }

        public static void DeleteAll() {
            values.Clear();
        }

        /// <summary>
        /// Nothing is written to disk, unlike Unity's Save, so values last only for this process
        /// and only until Engine.Reset clears them.
        /// </summary>
        public static void Save() {
        }
    }

    public static class Application {
        public static bool isEditor {
            get { return false; }
        }

        /// <summary>Set by the host; the system's temp folder by default.</summary>
        public static string persistentDataPath = Path.GetTempPath();

        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadLevel(string name) {
            Engine.RequestScene(name);
        }
    }

    public static class SystemInfo {
        /// <summary>This machine's memory in megabytes.</summary>
        public static int systemMemorySize {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); }
        }
    }

    public static class QualitySettings {
        static int level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) {
            level = index;
        }

        public static int GetQualityLevel() {
            return level;
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute {
        public ContextMenu(string itemName) {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute {
        public AddComponentMenu(string menuName) {
        }
    }

    public class AndroidJavaObject : IDisposable {
        public readonly string className;
        public readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className) {
            this.className = className;
        }

        public void Call(string methodName, params object[] args) {
            calls.Add(methodName);
        }

        public T GetStatic<T>(string fieldName) {
            // Always gives default(T) here, where Unity reads the Java static field.
            return default(T);
        }

        public void Dispose() {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className) {
        }
    }
}
