// Stand-in for Unity's UI: UnityEngine.UI (Image, Text, Button, Slider, InputField, Outline),
// Canvas, CanvasGroup, RectTransformUtility, UnityEngine.Events, EventSystems' PointerEventData and
// TextMesh Pro's text components. They keep what is set on them; events run their listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only UI state is held: nothing is laid out or drawn, and events fire only when code invokes
    /// them, the slider's value setter being the one member that does so.
    /// </summary>
    public enum HorizontalWrapMode { Wrap, Overflow }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point in the rectangle's own plane; there is no camera projection.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void RemoveListener(UnityAction call) => _listeners.Remove(call);
        public void RemoveAllListeners() => _listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in _listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);
        public void RemoveAllListeners() => _listeners.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in _listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount = 1f;
        public bool fillClockwise = true;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
        public FontStyle fontStyle;
        public HorizontalWrapMode horizontalOverflow;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Behaviour
    {
        public class SliderEvent : UnityEvent<float> { }

        float _value;
        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>Setting a new value runs the listeners, as dragging the handle does.</summary>
        public float value
        {
            get => _value;
            set
            {
                if (_value == value) return;
                // The value is not clamped: Unity's slider keeps it between minValue and maxValue,
                // 0 to 1 by default, while this stub stores any number.
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Behaviour
    {
        public class SubmitEvent : UnityEvent<string> { }

        public string text = string.Empty;
        public Image image;
        public SubmitEvent onEndEdit = new SubmitEvent();
    }

    /// <summary>The UI outline effect; it only keeps its enabled state.</summary>
    public class Outline : Behaviour { }
}

namespace TMPro
{
    using UnityEngine.UI;

    /// <summary>
    /// Members here take the values 0 to 5, unlike TextMesh Pro's, which combine horizontal and
    /// vertical alignment bits.
    /// </summary>
    public enum TextAlignmentOptions { TopLeft, Top, Left, Center, Right, BottomLeft }

    public class TMP_Text : Graphic
    {
        public string text = string.Empty;
        public float fontSize = 36f;
        public TextAlignmentOptions alignment;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
