// Stand-in for UnityEngine.UI's controls (Selectable, Button, Toggle, InputField, ScrollRect, Scrollbar).
// A click reaches a control through its pointer handler; its events run as in Unity. A ScrollRect moves its content
// from its normalized position and follows its vertical scrollbar.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>
        /// Only an inactive object blocks the click here, since there is no interactable flag;
        /// Unity's Button also ignores a click when it is not interactable.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive())
            {
                m_OnClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    m_OnValueChanged.Invoke(value);
                }
            }
        }

        /// <summary>
        /// As with Button here, there is no interactable check; Unity's Toggle also ignores a click
        /// when it is not interactable.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive())
            {
                isOn = !isOn;
            }
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] private string m_Text = string.Empty;

        public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }

    public class Scrollbar : Selectable
    {
        public enum Direction
        {
            LeftToRight,
            RightToLeft,
            BottomToTop,
            TopToBottom,
        }

        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_Value;
        [SerializeField] private Direction m_Direction = Direction.BottomToTop;
        [SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

        public Direction direction { get { return m_Direction; } set { m_Direction = value; } }
        public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (Math.Abs(v - m_Value) < 1e-7f)
                {
                    return;
                }
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        public void SetValueWithoutNotify(float v) => m_Value = Mathf.Clamp01(v);
    }

    /// <summary>
    /// Content moves here only when verticalNormalizedPosition is set or the vertical scrollbar
    /// changes; unlike Unity's ScrollRect, there is no dragging, inertia, elasticity or horizontal
    /// scrolling.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private Scrollbar m_VerticalScrollbar;
        private Scrollbar listenedScrollbar;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }

        public Scrollbar verticalScrollbar
        {
            get { Listen(); return m_VerticalScrollbar; }
            set { m_VerticalScrollbar = value; Listen(); }
        }

        private void Listen()
        {
            if (m_VerticalScrollbar != null && !ReferenceEquals(listenedScrollbar, m_VerticalScrollbar))
            {
                listenedScrollbar = m_VerticalScrollbar;
                m_VerticalScrollbar.onValueChanged.AddListener(v => SetVertical(v, false));
            }
        }

        private void Awake() => Listen();

        private RectTransform ViewRect => m_Viewport != null ? m_Viewport : transform as RectTransform;

        private float Hidden => m_Content == null ? 0 : m_Content.rect.height - ViewRect.rect.height;

        private float Overflow => Math.Max(0, Hidden);

        // How far the content's bottom edge lies below the viewport's, whatever the content's anchors and pivot.
        private float BelowBottom => ViewRect.rect.yMin - ViewRect.InverseTransformPoint(m_Content.TransformPoint(new Vector3(0, m_Content.rect.yMin, 0))).y;

        // 1 is the top of the content, 0 its bottom.
        public float verticalNormalizedPosition
        {
            get { return Overflow <= 0 ? 1f : BelowBottom / Overflow; }
            set { SetVertical(value, true); }
        }

        private void SetVertical(float value, bool updateScrollbar)
        {
            if (m_Content == null)
            {
                return;
            }
            Vector2 p = m_Content.anchoredPosition;
            m_Content.anchoredPosition = new Vector2(p.x, p.y + BelowBottom - value * Hidden);
            if (updateScrollbar)
            {
                m_VerticalScrollbar?.SetValueWithoutNotify(value);
            }
        }
    }
}
