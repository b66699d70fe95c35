// Stand-in for Unity's UnityEngine.UI Graphic, Text, Image, Selectable, Button, Toggle, Slider, Dropdown, InputField: plain state, no rendering.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour { }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
        public bool preserveAspect { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; } = true;
    }

    public class Slider : Selectable
    {
        float m_Value;
        /// <summary>
        /// Setting minValue or maxValue here leaves the stored value as it is, unlike Unity's
        /// Slider, which clamps the current value again to the new bounds.
        /// </summary>
        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;

        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        int m_Value;

        public List<OptionData> options { get; set; } = new List<OptionData>();

        public int value
        {
            get => m_Value;
            set { if (options.Count > 0) m_Value = Mathf.Clamp(value, 0, options.Count - 1); }
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}
