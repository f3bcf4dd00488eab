// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events):
// the components keep what the scripts set and read. The canvas is an overlay at the screen's
// origin: a RectTransform's position is its place on the screen in pixels, its size is sizeDelta and
// its rect is local, centred on the pivot, as in Unity. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>The rectangle in local space, centred on the pivot.</summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point in the rectangle's local space; an overlay canvas needs no camera.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void Invoke() { foreach (var call in m_Calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var call in m_Calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float m_FillAmount = 1f;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; } = new SliderEvent();
        public float minValue = 0f, maxValue = 1f;
        float m_Value;
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class ScrollRect : Behaviour { }

    /// <summary>Finds the active UI images and texts of its canvas under a screen point, topmost first.</summary>
    public class GraphicRaycaster : Behaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var hits = new List<RaycastResult>();
            Collect(gameObject, eventData.position, hits);
            hits.Reverse();
            resultAppendList.AddRange(hits);
        }

        static void Collect(GameObject go, Vector2 point, List<RaycastResult> hits)
        {
            if (!go.activeInHierarchy) return;
            if (go.transform is RectTransform rt && RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, point, null, out var local)
                && rt.rect.Contains(local) && go.GetComponent<Graphic>() is Graphic g && g.enabled)
                hits.Add(new RaycastResult { gameObject = go });
            foreach (Transform child in go.transform) Collect(child.gameObject, point, hits);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
}
