// NOT Unity API. The host's hooks into the engine stand-in: what Unity's editor and player do from
// outside the scripts (build a scene, register a prefab, step a frame, work the input device, click
// an OnGUI button, send application pause and focus).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Environment variable naming the folder of the PlayerPrefs file.</summary>
        public const string PrefsFolderVariable = "UNITY_STANDIN_PREFS";

        /// <summary>Unscaled seconds per stepped frame.</summary>
        public static float FrameTime = 0.02f;

        /// <summary>Errors and exceptions the engine logged.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Answers for AndroidJavaObject calls, keyed "class.member".</summary>
        public static readonly Dictionary<string, object> Android = new Dictionary<string, object>();

        public static bool QuitRequested;

        /// <summary>Builds a prefab asset: it and its children are not in the scene and get no messages. A name makes it loadable with Resources.Load.</summary>
        public static GameObject Prefab(string resourceName, Action<GameObject> build)
        {
            Runtime.s_buildingAsset++;
            try
            {
                GameObject root = new GameObject(resourceName ?? "Prefab");
                build(root);
                if (resourceName != null)
                {
                    Resources.s_assets[resourceName] = root;
                }
                return root;
            }
            finally
            {
                Runtime.s_buildingAsset--;
            }
        }

        /// <summary>Adds scene objects as the editor places them: their scripts wake only once all are built.</summary>
        public static void Build(Action build)
        {
            Runtime.BeginDefer();
            try
            {
                build();
            }
            finally
            {
                Runtime.EndDefer();
            }
        }

        /// <summary>Registers a scene of the build settings under its name and build index.</summary>
        public static void Scene(string name, int buildIndex, Action build)
        {
            Application.s_scenes.RemoveAll(s => s.m_name == name || s.m_index == buildIndex);
            Application.s_scenes.Add(new SceneInfo { m_name = name, m_index = buildIndex, m_build = build });
        }

        /// <summary>Starts the player with a scene, as Unity does with the first scene of the build: loaded without OnLevelWasLoaded.</summary>
        public static void Start(int buildIndex)
        {
            SceneInfo scene = Application.s_scenes.Find(s => s.m_index == buildIndex);
            Application.LoadNow(scene, false);
        }

        /// <summary>Runs frames: Start, FixedUpdate and physics, Update, coroutines, animation, LateUpdate, OnGUI, then destroys and level loads.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; ++i)
            {
                Frame();
            }
        }

        /// <summary>Steps frames for that many unscaled seconds.</summary>
        public static void Run(float seconds)
        {
            Step(Math.Max(1, (int)Math.Round(seconds / FrameTime)));
        }

        static void Frame()
        {
            Runtime.s_frameCount++;
            Runtime.s_realDeltaTime = FrameTime;
            Runtime.s_realTime += FrameTime;
            Runtime.s_deltaTime = FrameTime * Time.timeScale;
            Runtime.s_time += Runtime.s_deltaTime;
            Input.BeginFrame();

            StartPending();
            while (Runtime.s_fixedTime + Time.fixedDeltaTime <= Runtime.s_time + 1e-6)
            {
                Runtime.s_fixedTime += Time.fixedDeltaTime;
                Runtime.s_inFixed = true;
                try
                {
                    CallAll("FixedUpdate");
                    Physics.Step();
                }
                finally
                {
                    Runtime.s_inFixed = false;
                }
            }
            StartPending();
            CallAll("Update");
            Coroutines.Tick();
            Animator.UpdateAll(Runtime.s_deltaTime);
            CallAll("LateUpdate");
            CallAll("OnGUI");
            GUI.s_clicks.Clear();
            Runtime.ProcessDestroys();
            Application.EndOfFrame();
            Runtime.ProcessDestroys();
        }

        static void StartPending()
        {
            foreach (MonoBehaviour mb in Runtime.Runnable())
            {
                if (!mb.m_started && Runtime.StillRunnable(mb))
                {
                    mb.m_started = true;
                    Messages.Invoke(mb, "Start", null, false);
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in Runtime.Runnable())
            {
                if (mb.m_started && Messages.Has(mb.GetType(), message) && Runtime.StillRunnable(mb))
                {
                    Messages.Invoke(mb, message, null, false);
                }
            }
        }

        /// <summary>Sends a message with an argument to every active script, as the player does for OnApplicationPause and OnApplicationFocus.</summary>
        public static void Broadcast(string message, object value)
        {
            foreach (MonoBehaviour mb in Runtime.Runnable())
            {
                Messages.Invoke(mb, message, value, true);
            }
        }

        public static void SetAxis(string axis, float value) { Input.s_axes[axis] = value; }
        public static void SetButton(string button, bool held) { Hold(button, held); }
        public static void SetKey(KeyCode key, bool held) { Hold(Input.Key(key), held); }
        public static void SetMouseButton(int button, bool held) { Hold(Input.Mouse(button), held); }
        public static void SetTouches(params Touch[] touches) { Input.s_touches = touches; }
        public static void SetJoystickNames(params string[] names) { Input.s_joysticks = names; }
        public static void SetScreenSize(int width, int height) { Screen.s_width = width; Screen.s_height = height; }
        public static void SetQualityNames(params string[] names) { QualitySettings.s_names = names; }
        /// <summary>The platform Application.platform reports (Android until set).</summary>
        public static void SetPlatform(RuntimePlatform platform) { Application.s_platform = platform; }

        static void Hold(string control, bool held)
        {
            if (held)
            {
                Input.s_held.Add(control);
            }
            else
            {
                Input.s_held.Remove(control);
            }
        }

        /// <summary>Sets a field as the inspector does: only fields Unity serializes (public or [SerializeField]) are accepted.</summary>
        public static void SetField(object target, string field, object value)
        {
            foreach (System.Reflection.FieldInfo f in Serialization.SerializedFields(target.GetType()))
            {
                if (f.Name == field)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new ArgumentException(target.GetType().Name + " has no serialized field " + field);
        }

        /// <summary>The next OnGUI button with this label reports a click.</summary>
        public static void Click(string label) { GUI.s_clicks.Add(label); }

        /// <summary>Ends the play session: every object and asset goes without messages, and time, input, scenes and the prefs cache start afresh.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Runtime.s_objects.ToArray())
            {
                Runtime.DestroyNow(go, false);
            }
            foreach (Object asset in Resources.s_assets.Values)
            {
                asset.m_destroyed = true;
            }
            Resources.s_assets.Clear();
            Runtime.s_objects.Clear();
            Runtime.s_destroyQueue.Clear();
            Runtime.s_pending.Clear();
            Coroutines.Clear();
            Physics.Clear();
            Application.s_scenes.Clear();
            Application.s_loading.Clear();
            Application.s_pendingLoad = null;
            Application.s_loadedLevel = 0;
            Application.s_loadedLevelName = "";
            Application.s_platform = RuntimePlatform.Android;
            Runtime.s_time = Runtime.s_fixedTime = Runtime.s_realTime = 0;
            Runtime.s_frameCount = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            FrameTime = 0.02f;
            Input.Clear();
            SetScreenSize(1280, 720);
            GUI.s_clicks.Clear();
            PlayerPrefs.Forget();
            Android.Clear();
            Errors.Clear();
            QuitRequested = false;
        }
    }
}
