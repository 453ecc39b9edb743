// Plain stand-in of Unity's API for running the scripts without the engine: time, random numbers,
// input, screen, application, log and resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random();

        /// <summary>
        /// This seeds System.Random, so a given seed yields a different sequence from Unity's
        /// generator.
        /// </summary>
        public static void InitState(int seed) { s_Random = new System.Random(seed); }

        // In [0, 1], both ends included.
        public static float value => (float)(s_Random.Next(0x1000001) / (double)0x1000000);

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return s_Random.Next(minInclusive, maxExclusive);
            }
            return minInclusive == maxExclusive ? minInclusive : s_Random.Next(maxExclusive + 1, minInclusive + 1);
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    // Reads the input state that the host sets (EngineHost.SetKey, SetMouse, SetTouches, SetScrollDelta).
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_LastKeys = new HashSet<KeyCode>();
        internal static bool s_Mouse;
        static bool s_LastMouse;
        internal static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta { get; internal set; }
        public static int touchCount => s_Touches.Length;

        public static bool GetKey(KeyCode key) => s_Keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Keys.Contains(key) && !s_LastKeys.Contains(key);
        /// <summary>
        /// Only button 0 is tracked, so other buttons always give false here. Unity reports buttons
        /// 0 to 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Mouse && !s_LastMouse;
        public static Touch GetTouch(int index) => s_Touches[index];

        internal static void EndFrame()
        {
            s_LastKeys.Clear();
            s_LastKeys.UnionWith(s_Keys);
            s_LastMouse = s_Mouse;
            mouseScrollDelta = Vector2.zero;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size takes effect at once, whereas Unity applies a resolution switch only
            // when the current frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // Unity gives a fixed folder per platform. Here the path is PERSISTENT_DATA_PATH
                // or a PersistentData folder under the working directory, and it is created on
                // each read.
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "PersistentData" : path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() => Quit(0);

        public static void Quit(int exitCode)
        {
            EngineHost.QuitRequested = true;
            EngineHost.QuitCode = exitCode;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    public static class Resources
    {
        static readonly List<(string path, Object asset)> s_Assets = new List<(string, Object)>();
        static readonly Dictionary<(string, Type), Object> s_Blanks = new Dictionary<(string, Type), Object>();

        internal static void Register(string path, Object asset)
        {
            int i = s_Assets.FindIndex(a => a.path == path);
            if (i >= 0)
            {
                s_Assets[i] = (path, asset);
            }
            else
            {
                s_Assets.Add((path, asset));
            }
        }

        // The registered asset, else a blank placeholder asset (the same one on each call).
        public static T Load<T>(string path) where T : Object
        {
            int i = s_Assets.FindIndex(a => a.path == path);
            if (i >= 0)
            {
                return As<T>(s_Assets[i].asset);
            }
            // Unity returns null when no asset is at the path. This stub instead returns a
            // placeholder named after the text after the last slash, so "Prefabs/Ship" gives one
            // named "Ship".
            string name = path.Substring(path.LastIndexOf('/') + 1);
            return Blank<T>(path, name);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string prefix = path.TrimEnd('/') + "/";
            List<T> found = new List<T>();
            foreach ((string p, Object asset) in s_Assets)
            {
                T t = As<T>(asset);
                if ((prefix == "/" || p.StartsWith(prefix, StringComparison.Ordinal)) && (object)t != null)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public static T GetBuiltinResource<T>(string path) where T : Object => Blank<T>("builtin:" + path, path);

        static T As<T>(Object asset) where T : Object
        {
            if (asset is T t)
            {
                return t;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)))
            {
                return go.GetComponent<T>();
            }
            if (asset is Component c && typeof(T) == typeof(GameObject))
            {
                return (T)(Object)c.gameObject;
            }
            return null;
        }

        static T Blank<T>(string key, string name) where T : Object
        {
            if (s_Blanks.TryGetValue((key, typeof(T)), out Object blank))
            {
                return (T)blank;
            }
            Type type = typeof(T);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name);
                Engine.MakeAsset(go);
                blank = type == typeof(GameObject) ? go : type.IsAbstract ? null : (Object)go.GetComponent<T>() ?? Engine.AddComponent(go, type);
            }
            else if (!type.IsAbstract)
            {
                blank = (Object)Engine.New(type);
                blank.m_Name = name;
            }
            s_Blanks[(key, type)] = blank;
            return (T)blank;
        }
    }
}
