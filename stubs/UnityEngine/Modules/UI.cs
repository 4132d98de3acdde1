// Stand-in for the Unity engine: UI text, images, buttons, toggles, sliders and vertical layout (nothing is drawn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color _color = Color.white;

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }

    public class Text : Graphic
    {
        // The engine's default font size; a line is ascent plus descent (1.15 of it) high, an
        // average glyph half of it wide.
        private const float FontSize = 14f;
        private const float LineHeight = FontSize * 1.15f;
        private const float CharWidth = FontSize * 0.5f;

        [SerializeField] private string _text = "";
        [SerializeField] private Font _font;

        public string text
        {
            get { return _text; }
            set { _text = value ?? ""; }
        }

        public Font font
        {
            get { return _font; }
            set { _font = value; }
        }

        // Estimate: lines (explicit breaks, plus wrapping when the rect has a width) times line height.
        public float preferredHeight
        {
            get
            {
                if (_text.Length == 0)
                {
                    return 0f;
                }

                var rectTransform = transform as RectTransform;
                var width = rectTransform != null ? rectTransform.rect.width : 0f;
                // Rough wrapping here, unlike Unity, which lays the text out with the font's glyph
                // metrics: with a 70-wide rect, CharWidth 7 gives 10 characters a line, so a
                // 25-character line counts (24 / 10) + 1 = 3 lines and an empty line still counts
                // 1.
                var charsPerLine = width > 0f ? Math.Max(1, (int)(width / CharWidth)) : int.MaxValue;
                var lines = 0;
                foreach (var line in _text.Split('\n'))
                {
                    lines += Math.Max(1, (line.Length - 1) / charsPerLine + 1);
                }

                return lines * LineHeight;
            }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite _sprite;

        public Sprite sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        public float preferredHeight
        {
            get { return _sprite != null ? _sprite.rect.height : 0f; }
        }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool _interactable = true;

        public bool interactable
        {
            get { return _interactable; }
            set { _interactable = value; }
        }

        internal bool CanBeUsed
        {
            get { return isActiveAndEnabled && _interactable; }
        }
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        // A click reaches the listeners only on an active, enabled, interactable button.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored here, so any pointer button counts as a click; Unity's Button
            // reacts only to the left button.
            if (CanBeUsed)
            {
                onClick.Invoke();
            }
        }

        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Toggle : Selectable
    {
        [SerializeField] private bool _isOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }

                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (CanBeUsed)
            {
                isOn = !isOn;
            }
        }

        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] private float _minValue;
        [SerializeField] private float _maxValue = 1f;
        [SerializeField] private float _value;

        public float minValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                _value = Clamp(_value);
            }
        }

        public float maxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                _value = Clamp(_value);
            }
        }

        public float value
        {
            get { return _value; }
            // This only clamps; Unity's Slider also invokes onValueChanged when the value changes,
            // and this stub has no such event.
            set { _value = Clamp(value); }
        }

        private float Clamp(float value)
        {
            return Math.Max(_minValue, Math.Min(_maxValue, value));
        }
    }

    public abstract class LayoutGroup : MonoBehaviour
    {
        public abstract float preferredHeight { get; }
    }

    public class VerticalLayoutGroup : LayoutGroup
    {
        // Estimate: the active children stacked, no padding or spacing.
        public override float preferredHeight
        {
            get
            {
                var total = 0f;
                foreach (Transform child in transform)
                {
                    if (child.gameObject.activeSelf)
                    {
                        total += PreferredHeightOf(child);
                    }
                }

                return total;
            }
        }

        // A child's text, image or layout group estimate; a child with none of them (or all zero) counts its rect height.
        private static float PreferredHeightOf(Transform child)
        {
            var height = 0f;
            var text = child.GetComponent<Text>();
            if (text != null)
            {
                height = Math.Max(height, text.preferredHeight);
            }

            var image = child.GetComponent<Image>();
            if (image != null)
            {
                height = Math.Max(height, image.preferredHeight);
            }

            var group = child.GetComponent<LayoutGroup>();
            if (group != null)
            {
                height = Math.Max(height, group.preferredHeight);
            }

            var rectTransform = child as RectTransform;
            if (height == 0f && rectTransform != null)
            {
                height = rectTransform.rect.height;
            }

            return height;
        }
    }
}
