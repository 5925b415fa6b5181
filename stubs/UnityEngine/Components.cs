// Stands in for the Unity engine: colliders, camera, light, audio, particles, animator, canvas,
// sprites and Resources. Media components keep their state only; nothing is drawn or heard.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Collider : Component
    {
        static int s_NextId;
        internal readonly int m_Id = ++s_NextId;
        internal Vector3 m_Min, m_Max;

        public bool enabled = true;
        public bool isTrigger;

        internal virtual void UpdateBounds()
        {
        }

        internal bool Overlaps(Collider other)
        {
            return m_Min.x < other.m_Max.x && other.m_Min.x < m_Max.x
                && m_Min.y < other.m_Max.y && other.m_Min.y < m_Max.y
                && m_Min.z < other.m_Max.z && other.m_Min.z < m_Max.z;
        }
    }

    /// <summary>
    /// An axis-aligned box: center and size times the object's scale; rotation is ignored.
    /// </summary>
    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void UpdateBounds()
        {
            Vector3 scale = transform.lossyScale;
            Vector3 middle = transform.position + Vector3.Scale(scale, center);
            Vector3 half = Vector3.Scale(scale, size) / 2;
            half = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z));
            m_Min = middle - half;
            m_Max = middle + half;
        }
    }

    public sealed class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public sealed class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public float fieldOfView = 60;

        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public sealed class Light : Behaviour
    {
        public float intensity = 1;
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        bool m_Playing;

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play() { m_Playing = true; }
        public void Pause() { m_Playing = false; }
        public void Stop() { m_Playing = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    /// <summary>
    /// Enabled means the music is muffled.
    /// </summary>
    public sealed class AudioLowPassFilter : Behaviour
    {
    }

    /// <summary>
    /// Nothing is animated here: triggers and parameters are taken and dropped.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
        public void SetFloat(string name, float value) { }
    }

    public sealed class ParticleSystem : Component
    {
        bool m_Playing;
        float m_StartSize = 1;

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        /// <summary>
        /// A handle on the system's settings: writing through a copy changes the system.
        /// </summary>
        public struct MainModule
        {
            readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public MinMaxCurve startSize
            {
                get { return m_System.m_StartSize; }
                set { m_System.m_StartSize = value.constant; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public static implicit operator MinMaxCurve(float value)
            {
                return new MinMaxCurve { constant = value };
            }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        /// <summary>
        /// Gives a sprite named like the file when a placeholder file for the path ships in the
        /// Resources folder beside the program, else null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!s_Loaded.TryGetValue(path, out Object loaded))
            {
                string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                string file = Path.GetFileName(path);
                if (typeof(T) == typeof(Sprite) && Directory.Exists(folder) && Directory.GetFiles(folder, file + ".*").Length > 0)
                {
                    loaded = new Sprite { name = file };
                }
                s_Loaded[path] = loaded;
            }
            return loaded as T;
        }
    }
}
