// Stand-in for the Unity engine (not rebuilt): the UI components (UnityEngine.UI); they keep their state and fire their events, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
}

namespace UnityEngine.UI
{
    public abstract partial class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public abstract partial class MaskableGraphic : Graphic { }

    public partial class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] FontStyle m_FontStyle;
        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public FontStyle fontStyle { get => m_FontStyle; set => m_FontStyle = value; }
    }

    public partial class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
        public Sprite disabledSprite;
    }

    public partial class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;
        [SerializeField] SpriteState m_SpriteState;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public SpriteState spriteState { get => m_SpriteState; set => m_SpriteState = value; }
        // The target graphic, which the editor sets to the Image of the same object.
        public Image image { get => (m_TargetGraphic ? m_TargetGraphic : m_TargetGraphic = GetComponent<Image>()) as Image; set => m_TargetGraphic = value; }

        protected bool IsActive() => isActiveAndEnabled;
        /// <summary>
        /// Only the object's own flag and its active state count in this stub, unlike Unity, where
        /// an enclosing CanvasGroup with interactable off also makes the Selectable
        /// non-interactable.
        /// </summary>
        protected bool IsInteractable() => m_Interactable && IsActive();

        public virtual void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public partial class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public partial class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks in this stub, since eventData is ignored here and in
            // Toggle, unlike Unity's Button and Toggle, which react to the left button only.
            if (IsInteractable()) m_OnClick.Invoke();
        }
    }

    public partial class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public partial class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (m_Group != null && IsActive() && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                var old = m_Group;
                SetGroup(value);
                if (value != null && value != old && m_IsOn && IsActive()) value.NotifyToggleOn(this);
            }
        }

        void SetGroup(ToggleGroup value)
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
            m_Group = value;
            if (value != null && IsActive()) value.RegisterToggle(this);
        }

        void OnEnable() => SetGroup(m_Group);
        void OnDisable() { if (m_Group != null) m_Group.UnregisterToggle(this); }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable()) isOn = !isOn;
        }
    }

    public partial class ToggleGroup : MonoBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        [NonSerialized] readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        internal void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
        internal void UnregisterToggle(Toggle toggle) => m_Toggles.Remove(toggle);

        // Turns every other toggle of the group off.
        public void NotifyToggleOn(Toggle toggle)
        {
            // Membership is not checked in this stub, unlike Unity, which throws an
            // ArgumentException when the toggle is not registered in the group.
            foreach (var t in m_Toggles.ToList()) if (t != toggle) t.isOn = false;
        }

        public bool AnyTogglesOn() => m_Toggles.Any(t => t.isOn);
        public IEnumerable<Toggle> ActiveToggles() => m_Toggles.Where(t => t.isOn);
    }

    public partial class Slider : Selectable
    {
        [Serializable] public partial class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;
        [SerializeField] RectTransform m_FillRect;
        public SliderEvent onValueChanged = new SliderEvent();

        public RectTransform fillRect { get => m_FillRect; set => m_FillRect = value; }
        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public float value { get => m_Value; set => Set(value); }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == v) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public partial class Scrollbar : Selectable
    {
        [SerializeField] float m_Value;
        /// <summary>
        /// Setting the value only clamps and stores it in this stub, unlike Unity's Scrollbar,
        /// which also raises onValueChanged.
        /// </summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }
}
