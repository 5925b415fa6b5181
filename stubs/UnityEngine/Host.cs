// Stands in for the Unity engine: the host's side of it. It keeps the scene, runs the frames
// (Start, FixedUpdate with overlap physics, Update, coroutines, destroys, scene loads), builds
// scenes by name or build index, and holds what the device would give (keys, touches, network,
// data folder, quit).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        struct Contact
        {
            internal readonly Collider first, second;
            internal readonly bool trigger;

            internal Contact(Collider first, Collider second)
            {
                this.first = first;
                this.second = second;
                trigger = first.isTrigger || second.isTrigger;
            }
        }

        public const float FrameTime = 1f / 60f;
        const double FixedStep = 0.02;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Behaviour> s_PendingStart = new List<Behaviour>();
        static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();
        static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        internal static Touch[] s_Touches = new Touch[0];

        internal static long s_Frame;
        internal static double s_Time;
        static double s_FixedTime;
        internal static bool s_InFixedStep;
        static bool s_Loading;
        static List<GameObject> s_LoadedObjects;
        static object s_PendingScene;
        internal static Scene s_ActiveScene;

        /// <summary>
        /// What the device's network is; the title and shops read it through Application.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// The folder PlayerPrefs and saved games live in.
        /// </summary>
        public static string persistentDataPath = "data";

        public static bool quitRequested { get; internal set; }

        public static int exceptionCount { get; private set; }

        public static IEnumerable<GameObject> Objects
        {
            get { return s_Objects.ToArray(); }
        }

        public static void RegisterScene(string name, Action build)
        {
            s_Scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>
        /// A GameObject kept out of the scene: never active, found or updated; Instantiate copies
        /// it into the scene. Objects parented under it become part of it.
        /// </summary>
        public static GameObject NewPrefab(string name)
        {
            var prefab = new GameObject(name);
            prefab.m_Prefab = true;
            return prefab;
        }

        public static void HoldKey(KeyCode key, bool held)
        {
            if (held) s_Keys.Add(key);
            else s_Keys.Remove(key);
        }

        public static void SetTouches(params Touch[] touches)
        {
            s_Touches = touches;
        }

        internal static void RequestScene(object scene)
        {
            s_PendingScene = scene;
        }

        /// <summary>
        /// Loads a scene now, as at the end of a frame.
        /// </summary>
        public static void LoadScene(string name)
        {
            s_PendingScene = name;
            LoadPendingScene();
        }

        /// <summary>
        /// Runs frames of FrameTime for the given seconds of real time, or until Application.Quit.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !quitRequested; i++) Step();
        }

        /// <summary>
        /// Clears the world: every object (those kept across loads too), coroutines, time, keys
        /// and the quit flag, so the next scene starts as on a fresh launch.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.transform.m_Parent == null) DestroyNow(go);
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Colliders.Clear();
            s_Coroutines.Clear();
            s_PendingStart.Clear();
            s_Destroys.Clear();
            s_Contacts.Clear();
            s_Keys.Clear();
            s_Touches = new Touch[0];
            s_Frame = 0;
            s_Time = s_FixedTime = 0;
            s_PendingScene = null;
            Time.timeScale = 1;
            quitRequested = false;
            exceptionCount = 0;
            PlayerPrefs.s_Path = null;
        }

        public static void Step()
        {
            s_Frame++;
            // Each frame is a fixed 1/60 s of game time scaled by Time.timeScale, unlike Unity,
            // whose deltaTime follows the real length of each frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            s_Time += Time.deltaTime;
            RunStarts();
            while (s_FixedTime + FixedStep <= s_Time + 1e-9)
            {
                s_FixedTime += FixedStep;
                s_InFixedStep = true;
                ForEachBehaviour(b => b.m_FixedUpdate ?? (b.m_FixedUpdate = b.Delegate("FixedUpdate") ?? Nothing));
                Physics.Step();
                s_InFixedStep = false;
                RunStarts();
            }
            ForEachBehaviour(b => b.m_Update ?? (b.m_Update = b.Delegate("Update") ?? Nothing));
            int count = s_Coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                if (s_Coroutines[i].Due && s_Coroutines[i].m_Owner.gameObject.activeInHierarchy) s_Coroutines[i].Step();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
            EndOfFrame();
        }

        static void Nothing()
        {
        }

        static void ForEachBehaviour(Func<MonoBehaviour, Action> message)
        {
            int count = s_Behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour behaviour = s_Behaviours[i];
                if (!behaviour.m_Started || behaviour.m_Destroyed || !behaviour.isActiveAndEnabled) continue;
                try
                {
                    message(behaviour)();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
        }

        /// <summary>
        /// Start runs once, before a behaviour's first Update, in the order the behaviours woke.
        /// </summary>
        static void RunStarts()
        {
            for (int i = 0; i < s_PendingStart.Count; i++)
            {
                Behaviour behaviour = s_PendingStart[i];
                if (behaviour.m_Destroyed)
                {
                    s_PendingStart.RemoveAt(i--);
                }
                else if (behaviour.isActiveAndEnabled)
                {
                    s_PendingStart.RemoveAt(i--);
                    behaviour.m_Started = true;
                    if (behaviour is MonoBehaviour mb) mb.Send("Start");
                    i = -1;
                }
            }
        }

        static void EndOfFrame()
        {
            for (int i = 0; i < s_Destroys.Count; i++)
            {
                if (s_Destroys[i].Value > s_Time + 1e-6) continue;
                Object target = s_Destroys[i].Key;
                s_Destroys.RemoveAt(i--);
                if (target is GameObject go) DestroyNow(go);
                else if (target is Component component && !component.m_Destroyed) DestroyComponent(component);
            }
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            if (s_PendingScene != null) LoadPendingScene();
        }

        static void LoadPendingScene()
        {
            object scene = s_PendingScene;
            s_PendingScene = null;
            int index = scene is int i ? i : s_Scenes.FindIndex(s => s.Key == (string)scene);
            // A scene that is not registered throws out of Step or LoadScene here, where Unity
            // logs an error and stays in the current scene.
            if (index < 0 || index >= s_Scenes.Count) throw new ArgumentException("Scene '" + scene + "' is not in the build");
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.transform.m_Parent == null && !go.m_DontDestroy && !go.m_Destroyed) DestroyNow(go);
            }
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_ActiveScene = new Scene(s_Scenes[index].Key);
            s_Loading = true;
            s_LoadedObjects = new List<GameObject>();
            try
            {
                s_Scenes[index].Value();
            }
            finally
            {
                s_Loading = false;
            }
            // Like a scene file: every object is built first, then Awake and OnEnable run.
            foreach (GameObject go in s_LoadedObjects)
            {
                if (go.activeInHierarchy) Wake(go);
            }
            s_LoadedObjects = null;
        }

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
            if (s_Loading) s_LoadedObjects.Add(go);
        }

        /// <summary>
        /// Lifecycle for a new copy or component: Awake and OnEnable at once, unless a scene is
        /// being built.
        /// </summary>
        internal static void Activate(GameObject root, Component added = null)
        {
            if (s_Loading || !root.activeInHierarchy) return;
            if (added is Behaviour behaviour) Wake(behaviour);
            else if (added == null) WakeTree(root);
        }

        static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            Wake(go);
            foreach (Transform child in go.transform.m_Children.ToArray()) WakeTree(child.gameObject);
        }

        static void Wake(GameObject go)
        {
            foreach (Component component in go.m_Components.ToArray())
            {
                if (component is Behaviour behaviour && go.activeInHierarchy) Wake(behaviour);
            }
        }

        static void Wake(Behaviour behaviour)
        {
            if (!behaviour.m_Awoken)
            {
                behaviour.m_Awoken = true;
                s_PendingStart.Add(behaviour);
                if (behaviour is MonoBehaviour mb) mb.Send("Awake");
            }
            if (behaviour.m_Enabled && !behaviour.m_OnEnableCalled && behaviour.gameObject.activeInHierarchy) EnabledChanged(behaviour, true);
        }

        internal static void EnabledChanged(Behaviour behaviour, bool enabled)
        {
            if (behaviour.m_OnEnableCalled == enabled) return;
            behaviour.m_OnEnableCalled = enabled;
            if (behaviour is MonoBehaviour mb) mb.Send(enabled ? "OnEnable" : "OnDisable");
        }

        /// <summary>
        /// Activation wakes the hierarchy; deactivation calls OnDisable and stops the coroutines
        /// of every behaviour in it.
        /// </summary>
        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (s_Loading) return;
            if (active)
            {
                WakeTree(go);
                return;
            }
            foreach (Component component in go.m_Components.ToArray())
            {
                if (component is Behaviour behaviour && behaviour.m_Awoken) EnabledChanged(behaviour, false);
                if (component is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf) ActivationChanged(child.gameObject, false);
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, double>(obj, s_Time + delay));
        }

        static void DestroyNow(GameObject go)
        {
            if (go.m_Destroyed) return;
            if (go.activeInHierarchy) ActivationChanged(go, false);
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component component in go.m_Components.ToArray()) DestroyComponent(component);
            if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
            go.m_Destroyed = true;
        }

        static void DestroyComponent(Component component)
        {
            if (component is Behaviour behaviour && behaviour.m_Awoken)
            {
                EnabledChanged(behaviour, false);
                if (component is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    mb.Send("OnDestroy");
                }
            }
            component.gameObject.m_Components.Remove(component);
            component.m_Destroyed = true;
        }

        /// <summary>
        /// Application.Quit: OnApplicationQuit to every active behaviour, then the run ends.
        /// </summary>
        internal static void Quit()
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (behaviour.isActiveAndEnabled) behaviour.Send("OnApplicationQuit");
            }
            quitRequested = true;
        }

        public static void LogException(Exception e)
        {
            exceptionCount++;
            Console.Error.WriteLine("Exception: " + e);
        }

        /// <summary>
        /// Plain physics: axis-aligned overlap of active BoxColliders, swept along z, with trigger
        /// and collision messages to both objects.
        /// </summary>
        static class Physics
        {
            static readonly List<Collider> s_Active = new List<Collider>();

            internal static void Step()
            {
                s_Active.Clear();
                foreach (Collider collider in s_Colliders)
                {
                    if (!collider.m_Destroyed && collider.enabled && collider.gameObject.activeInHierarchy)
                    {
                        collider.UpdateBounds();
                        s_Active.Add(collider);
                    }
                }
                s_Active.Sort((a, b) => a.m_Min.z.CompareTo(b.m_Min.z));
                var now = new SortedDictionary<long, Contact>();
                for (int i = 0; i < s_Active.Count; i++)
                {
                    Collider a = s_Active[i];
                    for (int j = i + 1; j < s_Active.Count && s_Active[j].m_Min.z < a.m_Max.z; j++)
                    {
                        Collider b = s_Active[j];
                        // No Rigidbody is needed here. Any two enabled, active colliders on
                        // different objects whose boxes overlap are reported, while Unity sends
                        // collision and trigger messages only when a Rigidbody is involved.
                        if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                        var contact = a.m_Id < b.m_Id ? new Contact(a, b) : new Contact(b, a);
                        now[Key(contact.first, contact.second)] = contact;
                    }
                }
                foreach (var pair in now)
                {
                    Contact contact = pair.Value;
                    bool stay = s_Contacts.TryGetValue(pair.Key, out Contact was) && was.trigger == contact.trigger;
                    if (contact.trigger) Notify(contact, stay ? "OnTriggerStay" : "OnTriggerEnter");
                    else Notify(contact, stay ? "OnCollisionStay" : "OnCollisionEnter");
                }
                // Only trigger contacts get an exit message. A collision that ends sends nothing,
                // unlike Unity, which sends OnCollisionExit.
                foreach (var pair in s_Contacts)
                {
                    if (pair.Value.trigger && !now.ContainsKey(pair.Key)) Notify(pair.Value, "OnTriggerExit");
                }
                s_Contacts.Clear();
                foreach (var pair in now) s_Contacts[pair.Key] = pair.Value;
            }

            static long Key(Collider a, Collider b)
            {
                return ((long)a.m_Id << 32) | (uint)b.m_Id;
            }

            static void Notify(Contact contact, string message)
            {
                Send(contact.first.gameObject, message, contact.trigger ? (object)contact.second : new Collision(contact.second));
                Send(contact.second.gameObject, message, contact.trigger ? (object)contact.first : new Collision(contact.first));
            }

            static void Send(GameObject go, string message, object other)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) return;
                foreach (Component component in go.m_Components.ToArray())
                {
                    if (component is MonoBehaviour mb && mb.m_Awoken) mb.Send(message, other);
                }
            }
        }
    }
}
