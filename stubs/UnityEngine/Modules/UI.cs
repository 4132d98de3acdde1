// Stand-in for the Unity engine: UI text, images, buttons, toggles, sliders and vertical layout (nothing is drawn).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        [SerializeField] private int _left;
        [SerializeField] private int _right;
        [SerializeField] private int _top;
        [SerializeField] private int _bottom;

        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            _left = left;
            _right = right;
            _top = top;
            _bottom = bottom;
        }

        public int left { get { return _left; } set { _left = value; } }

        public int right { get { return _right; } set { _right = value; } }

        public int top { get { return _top; } set { _top = value; } }

        public int bottom { get { return _bottom; } set { _bottom = value; } }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color _color = Color.white;

        public virtual Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }

    public class Text : Graphic
    {
        // Typical ascent plus descent of a UI font, as a share of the font size.
        private const float LineHeightFactor = 1.15f;
        // Typical average glyph width, as a share of the font size.
        private const float CharWidthFactor = 0.5f;

        [SerializeField] private string _text = "";
        [SerializeField] private Font _font;
        [SerializeField] private int _fontSize = 14;
        [SerializeField] private float _lineSpacing = 1f;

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

        public int fontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }

        public float lineSpacing
        {
            get { return _lineSpacing; }
            set { _lineSpacing = value; }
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
                var charsPerLine = width > 0f ? Math.Max(1, (int)(width / (_fontSize * CharWidthFactor))) : int.MaxValue;
                var lines = 0;
                foreach (var line in _text.Split('\n'))
                {
                    lines += Math.Max(1, (line.Length + charsPerLine - 1) / charsPerLine);
                }

                return lines * _fontSize * LineHeightFactor * _lineSpacing;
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
        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }

        // A click reaches the listeners only on an active, enabled, interactable button.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (CanBeUsed)
            {
                _onClick.Invoke();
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
            set { _value = Clamp(value); }
        }

        private float Clamp(float value)
        {
            return Math.Max(_minValue, Math.Min(_maxValue, value));
        }
    }

    public abstract class LayoutGroup : MonoBehaviour
    {
        [SerializeField] private RectOffset _padding = new RectOffset();

        public RectOffset padding
        {
            get { return _padding; }
            set { _padding = value; }
        }

        // Estimate: the padding plus the tallest active child.
        public virtual float preferredHeight
        {
            get
            {
                var tallest = 0f;
                foreach (Transform child in transform)
                {
                    if (child.gameObject.activeSelf)
                    {
                        tallest = Math.Max(tallest, PreferredHeightOf(child));
                    }
                }

                return _padding.top + _padding.bottom + tallest;
            }
        }

        // A child's text, image or layout group estimate; a child with none of them (or all zero) counts its rect height.
        internal static float PreferredHeightOf(Transform child)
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

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] private float _spacing;

        public float spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        // Children stack: the padding, every active child and the spacing between them.
        public override float preferredHeight
        {
            get
            {
                var total = 0f;
                var count = 0;
                foreach (Transform child in transform)
                {
                    if (child.gameObject.activeSelf)
                    {
                        total += PreferredHeightOf(child);
                        count++;
                    }
                }

                return padding.top + padding.bottom + total + spacing * Math.Max(0, count - 1);
            }
        }
    }
}
