// Stand-in for TextMesh Pro's texts, input field and dropdown (the package is not on this machine; nothing is drawn).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";

        public virtual string text { get => m_text; set => m_text = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected string m_Text = "";
        [SerializeField] protected ContentType m_ContentType = ContentType.Standard;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        // VirtualKeyboard sets this and calls SetCaretActive by reflection, as on TextMesh Pro's own field
#pragma warning disable CS0169
        private bool m_AllowInput;
#pragma warning restore CS0169
        private int m_CaretPosition;

        public OnChangeEvent onValueChanged => m_OnValueChanged;
        public ContentType contentType { get => m_ContentType; set => m_ContentType = value; }

        public string text
        {
            get => m_Text;
            set
            {
                if (m_Text == value)
                    return;
                m_Text = value ?? "";
                caretPosition = m_CaretPosition;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        public int caretPosition
        {
            get => m_CaretPosition;
            set => m_CaretPosition = Mathf.Clamp(value, 0, m_Text.Length);
        }

        public void MoveTextEnd(bool shift) => caretPosition = m_Text.Length;

        // redraws the label: nothing is drawn here
        public void ForceLabelUpdate() { }

        // shows the caret when input is allowed: no caret is drawn here
        private void SetCaretActive() { }
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        public DropdownEvent onValueChanged => m_OnValueChanged;

        public int value
        {
            get => m_Value;
            set
            {
                if (m_Value == value)
                    return;
                m_Value = value;
                m_OnValueChanged.Invoke(value);
            }
        }
    }
}
