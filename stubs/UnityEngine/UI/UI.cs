// Stands in for the Unity engine's UI (UnityEngine.UI): state only, nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public sealed class Text : Graphic
    {
        public string text = "";
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
    }

    public sealed class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1;
        float m_Value;

        /// <summary>
        /// Held within minValue..maxValue, also when the range changes.
        /// </summary>
        public float value
        {
            get { return Mathf.Clamp(m_Value, minValue, maxValue); }
            set { m_Value = Mathf.Clamp(value, minValue, maxValue); }
        }
    }

    public sealed class Toggle : Behaviour
    {
        public bool isOn;
    }
}
