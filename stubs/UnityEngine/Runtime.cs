// Stands in for the Unity engine: time, input, screen, the host device (Android), Debug,
// PlayerPrefs kept in a file, scene loading, the timeline director and the event system.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum KeyCode
    {
        Escape = 27,
        RightArrow = 275,
        LeftArrow = 276
    }

    public static class Time
    {
        static float s_DeltaTime;

        public static float timeScale { get; set; } = 1;

        /// <summary>
        /// The frame's time times timeScale; inside FixedUpdate, the fixed step.
        /// </summary>
        public static float deltaTime
        {
            get { return Host.s_InFixedStep ? 0.02f : s_DeltaTime; }
            internal set { s_DeltaTime = value; }
        }

        public static float time
        {
            get { return (float)Host.s_Time; }
        }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            return Host.s_Keys.Contains(key);
        }

        public static int touchCount
        {
            get { return Host.s_Touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return Host.s_Touches[index];
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static NetworkReachability internetReachability
        {
            get { return Host.internetReachability; }
        }

        public static string persistentDataPath
        {
            get { return Path.GetFullPath(Host.persistentDataPath); }
        }

        public static void Quit()
        {
            Host.Quit();
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Vibrate");
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Kept in a file under persistentDataPath, written on every change, so prefs survive a
    /// restart of the program.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static string s_Path;
        static readonly Dictionary<string, int> s_Ints = new Dictionary<string, int>();

        static void Load()
        {
            string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (path == s_Path) return;
            s_Path = path;
            s_Ints.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int tab = line.LastIndexOf('\t');
                if (tab > 0) s_Ints[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            Load();
            return s_Ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static void SetInt(string key, int value)
        {
            Load();
            s_Ints[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(s_Path));
            var lines = new List<string>();
            foreach (var pair in s_Ints) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(s_Path, lines);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    /// <summary>
    /// A load takes effect at the end of the frame: every object not kept with DontDestroyOnLoad
    /// is destroyed and the host's builder for the scene runs.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Host.RequestScene(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Host.RequestScene(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return Host.s_ActiveScene;
        }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    public sealed class PlayableDirector : Behaviour
    {
        public PlayState state { get; private set; }

        public void Play()
        {
            state = PlayState.Playing;
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// There are no UI raycasts here, so no pointer is ever over a UI object.
    /// </summary>
    public sealed class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }
    }
}

namespace UnityEngine.Serialization
{
    // The scripts only import this namespace.
    internal static class Placeholder
    {
    }
}

namespace TMPro
{
    // The scripts only import this namespace.
    internal static class Placeholder
    {
    }
}
