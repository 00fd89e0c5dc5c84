// Stand-in for Unity's UI, events and event system (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): components keep their values and raise their events; no layout is
// computed and nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;


    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        float _fillAmount = 1;
        public Sprite sprite;
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }

        internal override string Describe() =>
            "image" + (sprite != null ? " " + sprite.name : "") + (color != Color.white ? " " + color : "") + (fillAmount < 1 ? $" fill {fillAmount:0.##}" : "");
    }

    public class Text : Graphic
    {
        public string text = "";
        public TextAnchor alignment;
        public int resizeTextMaxSize = 40;
        internal override string Describe() => "text \"" + text.Replace("\n", "\\n") + "\"";
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// Invokes onClick on every call, while Unity's Button first checks for the left button and
        /// that it is active and interactable.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
        internal override string Describe() => "button";
    }

    public class Toggle : MonoBehaviour, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn;

        public bool isOn
        {
            get => _isOn;
            set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); }
        }

        /// <summary>
        /// Flips isOn with no interactable check and no toggle group, unlike Unity's Toggle.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => isOn = !isOn;
        internal override string Describe() => "toggle " + (isOn ? "on" : "off");
    }

    public class InputField : MonoBehaviour
    {
        public enum ContentType { Standard, Pin }
        public enum CharacterValidation { None, Integer }
        public enum LineType { SingleLine, MultiLineNewline }
        public class SubmitEvent : UnityEvent<string> { }

        public string text = "";
        public ContentType contentType;
        public CharacterValidation characterValidation;
        public LineType lineType;
        public bool readOnly;
        public SubmitEvent onEndEdit = new SubmitEvent();
        internal override string Describe() => "input \"" + text.Replace("\n", "\\n") + "\"";
    }

    public class HorizontalOrVerticalLayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset(0, 0, 0, 0);
        public float spacing;
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay }
    public enum TextAnchor { UpperCenter }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
    }
}
