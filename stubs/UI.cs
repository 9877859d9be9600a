// A stand-in for the Unity engine's UI, event system, events, TextMesh Pro and visual scripting
// packages, which can't run here, with only the members that src/ and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void RemoveListener(UnityAction call) => calls -= call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;
        public void AddListener(UnityAction<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public struct ColorBlock
    {
        public Color normalColor, pressedColor;
    }

    public class Button : Component, IPointerClickHandler
    {
        public ColorBlock colors = new ColorBlock { normalColor = Color.white, pressedColor = new Color(0.78f, 0.78f, 0.78f) };
        public UnityEvent onClick = new UnityEvent();
        /// <summary>
        /// Invokes onClick even when the button is inactive or not interactable; Unity's Button
        /// checks both first.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
    }

    public class ScrollRect : Component
    {
        public float verticalNormalizedPosition;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        /// <summary>
        /// Screen pixels from the bottom-left corner.
        /// </summary>
        public Vector2 position;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem
    {
        /// <summary>
        /// Always present here, whereas Unity's is null until an EventSystem exists in the scene.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> results) =>
            results.AddRange(Engine.Raycast(eventData.position).Select(g => new RaycastResult { gameObject = g }));
    }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
        public float fontSize = 36;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public class TMP_InputField : Component
    {
        public string text = "";
        public TMP_InputValidator inputValidator;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }

    public class TMP_Dropdown : Component
    {
        /// <summary>
        /// A plain field: setting it raises nothing, unlike TMP_Dropdown, whose value setter raises
        /// onValueChanged when the value changes.
        /// </summary>
        public int value;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
    }
}

namespace Unity.VisualScripting
{
    public static class XColor
    {
        /// <summary>
        /// The colour as RRGGBBAA hex.
        /// </summary>
        public static string ToHexString(this Color color) =>
            string.Concat(new[] { color.r, color.g, color.b, color.a }.Select(c => ((int)Math.Round(Math.Clamp(c, 0, 1) * 255)).ToString("X2")));
    }
}
