// Stand-in for Unity's UI package (UnityEngine.UI): the widgets hold the values set on them and
// draw nothing.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>
        /// Unclamped here; Unity clamps fillAmount to 0..1.
        /// </summary>
        public float fillAmount = 1f;
    }

    public class Button : Behaviour { }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }

    public class Slider : Behaviour
    {
        float current, max = 1f;
        /// <summary>
        /// Unlike Unity's Slider, setting this does not re-clamp value.
        /// </summary>
        public float minValue;
        public float maxValue { get => max; set { max = value; this.value = current; } }
        public float value { get => current; set => current = value < minValue ? minValue : value > max ? max : value; }
        public float normalizedValue => max == minValue ? 0f : (current - minValue) / (max - minValue);
    }
}
