// Stand-in for the Unity engine (UnityEngine.UI): graphics, controls and layout elements holding the values set on them.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        // Sizes the rect to the sprite's pixel size (canvas reference of 100 pixels per unit).
        public void SetNativeSize()
        {
            if (sprite == null || rectTransform == null) return;
            float k = sprite.pixelsPerUnit / 100f;
            rectTransform.sizeDelta = new Vector2(sprite.rect.width / k, sprite.rect.height / k);
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        /// <summary>
        /// Only this flag counts here; Unity's IsInteractable also needs every enclosing
        /// CanvasGroup to allow interaction.
        /// </summary>
        public virtual bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn = true;

        // Like Unity: a change of value calls the listeners, setting the same value does not.
        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        float m_Min = 0f, m_Max = 1f, m_Value;

        public float minValue { get { return m_Min; } set { m_Min = value; Set(m_Value); } }
        public float maxValue { get { return m_Max; } set { m_Max = value; Set(m_Value); } }
        public float value { get { return m_Value; } set { Set(value); } }

        void Set(float v)
        {
            // No rounding happens here; Unity's Slider also rounds the value when its wholeNumbers
            // option is on, an option this stub lacks.
            v = Mathf.Clamp(v, m_Min, m_Max);
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        string m_Text = "";

        public string text
        {
            get { return m_Text; }
            // Text is stored as given; Unity's InputField also cuts a set text to its character
            // limit, which this stub lacks.
            set { value = value ?? ""; if (m_Text == value) return; m_Text = value; onValueChanged.Invoke(value); }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        public virtual float minWidth { get; set; } = -1;
        public virtual float minHeight { get; set; } = -1;
        public virtual float preferredWidth { get; set; } = -1;
        public virtual float preferredHeight { get; set; } = -1;
    }
}
