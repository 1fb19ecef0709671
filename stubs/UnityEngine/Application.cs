// Stand-in for the Unity engine's application services (UnityEngine.Application, Resources, Time,
// PlayerPrefs, Screen, QualitySettings, Debug, AndroidJavaClass/AndroidJavaObject, attributes).
// Scenes are the ones the host registered with EngineHost.Scene; prefs persist in a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    internal sealed class SceneInfo
    {
        internal string m_name;
        internal int m_index;
        internal Action m_build;
    }

    public sealed class AsyncOperation : YieldInstruction
    {
        internal SceneInfo m_scene;
        internal float m_progress;
        internal bool m_done;

        public bool isDone { get { return m_done; } }
        public float progress { get { return m_progress; } }
        public bool allowSceneActivation { get; set; }

        internal AsyncOperation()
        {
            allowSceneActivation = true;
        }
    }

    public enum RuntimePlatform
    {
        WindowsPlayer,
        IPhonePlayer,
        Android,
    }

    public static class Application
    {
        internal static readonly List<SceneInfo> s_scenes = new List<SceneInfo>();
        internal static readonly List<AsyncOperation> s_loading = new List<AsyncOperation>();
        internal static SceneInfo s_pendingLoad;
        internal static int s_loadedLevel;
        internal static string s_loadedLevelName = "";
        /// <summary>
        /// The platform is a settable field that starts as Android, whatever machine runs this
        /// stub, while Unity reports the platform the player is actually running on.
        /// </summary>
        internal static RuntimePlatform s_platform = RuntimePlatform.Android;
        static string s_cachePath;

        public static RuntimePlatform platform { get { return s_platform; } }
        public static int loadedLevel { get { return s_loadedLevel; } }
        public static string loadedLevelName { get { return s_loadedLevelName; } }

        public static string temporaryCachePath
        {
            get
            {
                if (s_cachePath == null)
                {
                    // The cache folder is named after the process id, so each run of this stub
                    // gets a new one, unlike Unity, which keeps the same folder for an application
                    // across runs.
                    s_cachePath = Path.Combine(Path.GetTempPath(), "unity-standin-cache-" + Environment.ProcessId);
                }
                Directory.CreateDirectory(s_cachePath);
                return s_cachePath;
            }
        }

        static SceneInfo Find(Predicate<SceneInfo> match, string what)
        {
            SceneInfo scene = s_scenes.Find(match);
            if (scene == null)
            {
                Debug.LogError("Level '" + what + "' couldn't be loaded because it has not been added to the build settings.");
            }
            return scene;
        }

        /// <summary>The level changes at the end of the current frame.</summary>
        public static void LoadLevel(int index)
        {
            s_pendingLoad = Find(s => s.m_index == index, index.ToString()) ?? s_pendingLoad;
        }

        public static void LoadLevel(string name)
        {
            s_pendingLoad = Find(s => s.m_name == name, name) ?? s_pendingLoad;
        }

        /// <summary>Loads over a few frames; the progress holds at 0.9 while activation is not allowed.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            op.m_scene = Find(s => s.m_name == name, name);
            if (op.m_scene == null)
            {
                op.m_done = true;
            }
            else
            {
                s_loading.Add(op);
            }
            return op;
        }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
            foreach (MonoBehaviour mb in Runtime.Runnable())
            {
                Messages.Invoke(mb, "OnApplicationQuit", null, false);
            }
            PlayerPrefs.Save();
        }

        /// <summary>Destroys what is not kept, builds the scene, wakes it and tells every script.</summary>
        internal static void LoadNow(SceneInfo scene, bool tellScripts = true)
        {
            foreach (GameObject go in Runtime.s_objects.ToArray())
            {
                if (!go.m_isAsset && !go.m_destroyed && go.transform.m_parent == null && !go.m_dontDestroy)
                {
                    Runtime.DestroyNow(go, true);
                }
            }
            s_loadedLevel = scene.m_index;
            s_loadedLevelName = scene.m_name;
            Runtime.BeginDefer();
            try
            {
                scene.m_build();
            }
            finally
            {
                Runtime.EndDefer();
            }
            foreach (MonoBehaviour mb in Runtime.Runnable())
            {
                if (tellScripts && Runtime.StillRunnable(mb))
                {
                    Messages.Invoke(mb, "OnLevelWasLoaded", scene.m_index, true);
                }
            }
        }

        internal static void EndOfFrame()
        {
            foreach (AsyncOperation op in s_loading.ToArray())
            {
                // Progress here goes up a fixed 0.3 each frame and holds at 0.9, so a scene takes
                // three frames to activate; in Unity, progress follows the real loading work.
                op.m_progress = Mathf.Min(0.9f, op.m_progress + 0.3f);
                if (op.m_progress >= 0.9f && op.allowSceneActivation)
                {
                    s_loading.Remove(op);
                    LoadNow(op.m_scene);
                    op.m_progress = 1f;
                    op.m_done = true;
                }
            }
            if (s_pendingLoad != null)
            {
                SceneInfo scene = s_pendingLoad;
                s_pendingLoad = null;
                LoadNow(scene);
            }
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            return s_assets.TryGetValue(path, out asset) ? asset : null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            if (asset != null && !systemTypeInstance.IsInstanceOfType(asset) && asset is GameObject && typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                return ((GameObject)asset).GetComponent(systemTypeInstance);
            }
            return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>Every object of the type, inactive ones and prefabs included.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return (Object[])Runtime.Find(type, true);
        }
    }

    public static class Time
    {
        static float s_fixedDeltaTime = 0.02f;
        static float s_timeScale = 1f;

        public static float time { get { return (float)(Runtime.s_inFixed ? Runtime.s_fixedTime : Runtime.s_time); } }
        public static float deltaTime { get { return Runtime.s_inFixed ? s_fixedDeltaTime : Runtime.s_deltaTime; } }

        public static float fixedDeltaTime
        {
            get { return s_fixedDeltaTime; }
            set { s_fixedDeltaTime = value; }
        }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = Math.Max(0f, value); }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;

        /// <summary>
        /// Prefs are kept as tab-separated lines in a text file, either in the folder named by the
        /// host's environment variable or under local application data, where Unity uses the
        /// registry or a platform prefs store.
        /// </summary>
        static string FilePath
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable(EngineHost.PrefsFolderVariable);
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");
                }
                return Path.Combine(folder, "PlayerPrefs.txt");
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; ++i)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                {
                    b.Append(s[i]);
                }
            }
            return b.ToString();
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, object>();
                    string path = FilePath;
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length != 3)
                            {
                                continue;
                            }
                            string key = Unescape(parts[1]), text = Unescape(parts[2]);
                            if (parts[0] == "i")
                            {
                                s_values[key] = int.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else if (parts[0] == "f")
                            {
                                s_values[key] = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                s_values[key] = text;
                            }
                        }
                    }
                }
                return s_values;
            }
        }

        internal static void Forget()
        {
            s_values = null;
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static string GetString(string key) { return Get(key, ""); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        /// <summary>Writes every value to the prefs file.</summary>
        public static void Save()
        {
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string text = pair.Value is float ? ((float)pair.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture)
                    : Convert.ToString(pair.Value, System.Globalization.CultureInfo.InvariantCulture);
                b.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, b.ToString());
        }
    }

    public static class Screen
    {
        internal static int s_width = 1280, s_height = 720;

        public static int width { get { return s_width; } }
        public static int height { get { return s_height; } }

        /// <summary>
        /// The fullscreen argument is ignored here and the new size is visible at once, while Unity
        /// applies a resolution change at the end of the frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_width = width;
            s_height = height;
        }
    }

    public static class QualitySettings
    {
        internal static string[] s_names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        static int s_level = 3;

        public static string[] names { get { return (string[])s_names.Clone(); } }
        public static int GetQualityLevel() { return s_level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        /// <summary>
        /// The applyExpensiveChanges argument is ignored in this stub.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_level = Mathf.Clamp(index, 0, s_names.Length - 1); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

        public static void LogError(object message)
        {
            EngineHost.Errors.Add(Convert.ToString(message));
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            EngineHost.Errors.Add(exception.ToString());
            Console.Error.WriteLine(exception);
        }
    }

    /// <summary>Answers Java calls from EngineHost.Android (keyed "class.member"), else with default values; an object answer is an empty object named by that key.</summary>
    public class AndroidJavaObject
    {
        internal readonly string m_className;

        /// <summary>
        /// The constructor arguments are ignored and no Java runs here, while Unity constructs the
        /// object in the Java VM.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            m_className = className;
        }

        T Answer<T>(string member)
        {
            object value;
            string key = m_className + "." + member;
            if (EngineHost.Android.TryGetValue(key, out value))
            {
                return (T)value;
            }
            return typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject(key) : default(T);
        }

        public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
        /// <summary>
        /// A call with no return value does nothing in this stub, while Unity invokes the Java
        /// method.
        /// </summary>
        public void Call(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    /// <summary>AddComponent adds the required components first.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

namespace UnityEngine.UI
{
    // Only so that "using UnityEngine.UI;" resolves; nothing of this namespace is called.
    internal static class Placeholder
    {
    }
}
