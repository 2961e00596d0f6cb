// Stand-in for Unity's UI and TextMeshPro components, not the real ones: they hold what the
// scripts set, and nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);
        private float _fillAmount = 1f;

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Math.Clamp(value, 0f, 1f); }
        }

        public RectTransform rectTransform => (RectTransform)transform;

        public bool IsActive()
        {
            return gameObject.activeInHierarchy;
        }
    }

    public class Text : Behaviour
    {
        public string text;
    }

    /// <summary>The value stays within minValue..maxValue, so a lower maxValue pulls it down.</summary>
    public class Slider : Behaviour
    {
        private float _value, _minValue, _maxValue = 1f;

        public float value
        {
            get { return _value; }
            set { _value = Math.Clamp(value, _minValue, _maxValue); }
        }

        public float minValue
        {
            get { return _minValue; }
            set { _minValue = value; this.value = _value; }
        }

        public float maxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; this.value = _value; }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
