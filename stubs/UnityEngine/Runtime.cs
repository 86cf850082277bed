// Stand-in for the Unity engine: time, input, logging, the application, the screen, resources,
// JSON and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None, Backspace, Return, Escape, Space, KeypadEnter,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
        JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
    }

    // Held keys and buttons, and the ones pressed during the current frame.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<int> MousePressed = new HashSet<int>();
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }

        // A mouse is there once the player has used one.
        public static bool mousePresent { get; internal set; }

        public static bool GetKey(KeyCode key) => Held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => Pressed.Contains(key);

        public static bool GetMouseButtonDown(int button) => MousePressed.Contains(button);

        public static float GetAxisRaw(string axisName)
        {
            if (!Axes.TryGetValue(axisName, out float Value)) throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            return Value;
        }
    }

    public enum EventType { KeyDown, KeyUp, ValidateCommand, ExecuteCommand }

    // Keyboard events queued for the UI, read one at a time by PopEvent.
    public class Event
    {
        internal static readonly Queue<Event> Queue = new Queue<Event>();

        public EventType rawType;
        public EventType type;
        public string commandName;
        public char character;
        public KeyCode keyCode;

        public static bool PopEvent(Event outEvent)
        {
            if (Queue.Count == 0) return false;
            Event Next = Queue.Dequeue();
            outEvent.rawType = Next.rawType;
            outEvent.type = Next.type;
            outEvent.commandName = Next.commandName;
            outEvent.character = Next.character;
            outEvent.keyCode = Next.keyCode;
            return true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message + " (" + context?.name + ")");
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public enum SystemLanguage { English, Spanish, Unknown }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer }

    public static class Application
    {
        // PERSISTENT_DATA_PATH points the save and settings files elsewhere (the tests use it).
        public static string persistentDataPath
        {
            get
            {
                string Path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                    ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
                Directory.CreateDirectory(Path);
                return Path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string Name = Environment.GetEnvironmentVariable("LANG") ?? CultureInfo.CurrentUICulture.Name;
                if (Name.StartsWith("es")) return SystemLanguage.Spanish;
                return Name.StartsWith("en") || Name.Length < 2 || Name == "C" || Name.StartsWith("C.") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }

        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Only sets the host's flag, and the process keeps running, unlike a Unity player, which
        /// quits.
        /// </summary>
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; }
        /// <summary>
        /// A single fixed entry unless the host replaces it, unlike Unity, which lists the modes
        /// the monitor supports.
        /// </summary>
        public static Resolution[] resolutions { get; internal set; } = { new Resolution { width = 1280, height = 720 } };

        /// <summary>
        /// The new size and mode apply at once, unlike Unity, where the switch happens when the
        /// current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        // Text assets are the files Resources/<path>.bytes beside the program; prefabs are the ones
        // the host registered.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string File = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".bytes");
                return System.IO.File.Exists(File) ? new TextAsset { name = path, bytes = System.IO.File.ReadAllBytes(File) } as T : null;
            }
            return Prefabs.TryGetValue(path, out GameObject Prefab) ? Prefab as T : null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            if (assetToUnload is TextAsset Text) Text.bytes = null;
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };
        private static readonly JsonSerializerOptions PrettyOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        /// <summary>
        /// System.Text.Json writes and reads public properties as well as public fields, which
        /// Unity's JsonUtility leaves out. It skips private fields marked SerializeField, which
        /// Unity includes.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? PrettyOptions : Options);

        // Empty text gives nothing, as in the engine; text that is not JSON throws an ArgumentException.
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            try { return JsonSerializer.Deserialize<T>(json, Options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene changes at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.PendingScene = sceneName;
    }
}
