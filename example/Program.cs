// The start: registers the scene builders with the engine stand-in, loads the title, then plays
// the game from typed commands, one a line, until "quit" or the end of input, which both close
// the game as Application.Quit does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? "data";
        Scenes.Register();
        Host.LoadScene("Intro");
        // The first frame is on screen before anything can be typed.
        Host.Step();
        string line;
        while (!Host.quitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
        // The end of input is the user closing the program.
        if (!Host.quitRequested) Application.Quit();
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                Host.Run(float.Parse(words[1]));
                break;
            case "key":
                var key = Enum.Parse<KeyCode>(words[1]);
                Host.HoldKey(key, true);
                Host.Run(float.Parse(words[2]));
                Host.HoldKey(key, false);
                break;
            case "click":
                Click(words);
                break;
            case "set":
                Set(words[1], words[2]);
                break;
            case "net":
                Host.internetReachability = words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                Console.WriteLine("network " + Host.internetReachability);
                break;
            case "show":
                Show();
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("commands: wait S | key NAME S | click Type.Method [args] | set Type.field value | net on|off | show | quit");
                break;
        }
    }

    /// <summary>
    /// Calls a public method on the running scene's component, as its button would, then runs the
    /// frame the button was pressed in.
    /// </summary>
    static void Click(string[] words)
    {
        string[] parts = words[1].Split('.');
        Component target = Find(parts[0]);
        // Only a store calls these, and there is none: it answers as an unpaid store would.
        if (parts[0] == "StoreManager" && (parts[1] == "GetRuby" || parts[1] == "GetSapphire" || parts[1] == "RemoveAds"))
        {
            Console.WriteLine("store: no purchase was made");
            parts[1] = "OnPurchaseFailed";
            words = new string[2];
        }
        MethodInfo method = Array.Find(target.GetType().GetMethods(), m => m.Name == parts[1] && m.GetParameters().Length == words.Length - 2);
        if (method == null) throw new ArgumentException("no public " + words[1] + " taking " + (words.Length - 2) + " arguments");
        var args = new object[words.Length - 2];
        for (int i = 0; i < args.Length; i++) args[i] = Convert.ChangeType(words[i + 2], method.GetParameters()[i].ParameterType);
        method.Invoke(target, args);
        Host.Step();
    }

    static void Set(string path, string value)
    {
        string[] parts = path.Split('.');
        Component target = Find(parts[0]);
        FieldInfo field = target.GetType().GetField(parts[1]);
        field.SetValue(target, Convert.ChangeType(value, field.FieldType));
        Console.WriteLine(path + " = " + field.GetValue(target));
    }

    static Component Find(string typeName)
    {
        foreach (GameObject go in Host.Objects)
        {
            if (!go.activeInHierarchy) continue;
            foreach (Component component in go.GetComponents<Component>())
            {
                if (component.GetType().Name == typeName) return component;
            }
        }
        throw new ArgumentException("no active " + typeName + " in scene " + SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// The screen: the scene, the main camera, every active UI element under a canvas with its text
    /// or value and, in the Game scene, the plane.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        if (Camera.main != null) Console.WriteLine("camera position " + Camera.main.transform.position);
        foreach (GameObject go in Host.Objects)
        {
            if (go.transform.parent == null && go.activeInHierarchy && go.GetComponent<Canvas>() != null) Show(go.transform, 1);
        }
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null)
        {
            Console.WriteLine(string.Format("plane position {0} speed {1:F1} health {2:F0} fuel {3:F0}", player.transform.position,
                player.GetComponent<PlayerControl>().currentSpeed, player.GetComponent<PlayerHealth>().m_CurrentHealth,
                GameObject.FindWithTag("GameManager").GetComponent<GameManager>().fuelSlider.value));
            Console.WriteLine(string.Format("plane rotation {0} model {1} propeller {2}", player.transform.eulerAngles,
                player.GetComponent<PlayerHealth>().playerModel.transform.localEulerAngles,
                player.GetComponentsInChildren<Propeller>(true)[0].transform.localEulerAngles));
            // What is in view ahead: the tagged objects up to 400 units in front of the plane.
            var ahead = new List<GameObject>();
            foreach (GameObject go in Host.Objects)
            {
                float distance = go.transform.position.z - player.transform.position.z;
                if (go.activeInHierarchy && go.tag != "Untagged" && distance > 5 && distance < 400) ahead.Add(go);
            }
            ahead.Sort((a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
            foreach (GameObject go in ahead) Console.WriteLine("  ahead: " + go.name + " at " + go.transform.position);
        }
    }

    static void Show(Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy) return;
        string line = new string(' ', depth * 2) + t.name;
        var text = t.GetComponent<Text>();
        var slider = t.GetComponent<Slider>();
        var toggle = t.GetComponent<Toggle>();
        var image = t.GetComponent<Image>();
        if (text != null) line += ": \"" + text.text + "\"";
        if (slider != null) line += string.Format(": {0:F1} / {1:F0}", slider.value, slider.maxValue);
        if (toggle != null) line += toggle.isOn ? ": on" : ": off";
        if (image != null && image.sprite != null) line += " [" + image.sprite.name + "]";
        if (t.localScale == Vector3.zero) line += " (scale 0)";
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1);
    }
}
