// Engine stand-in: TextMeshPro TMP_InputField (text, focus, submit/cancel from the keyboard).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Single-line input field. ActivateInputField focuses the field at the next LateUpdate (as in
    /// Unity, isFocused is still false in the frame it is asked); while focused and selected, Enter
    /// submits (onSubmit) and Escape cancels (restores the text it had when focused). The text
    /// component shows the text, masked for passwords, and the placeholder shows only while the text
    /// is empty.
    /// </summary>
    public class TMP_InputField : Selectable, IPointerClickHandler, IUpdateSelectedHandler
    {
        /// <summary>
        /// Only Password and Pin change anything in this stub, by masking the label; in TextMeshPro
        /// the other types also limit which characters typing accepts.
        /// </summary>
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }

        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] protected string m_Text = "";
        [SerializeField] ContentType m_ContentType = ContentType.Standard;
        [SerializeField] int m_CharacterLimit;
        [SerializeField] char m_AsteriskChar = '*';
        [SerializeField] bool m_RestoreOriginalTextOnEscape = true;
        [SerializeField] SubmitEvent m_OnSubmit = new SubmitEvent();

        bool m_AllowInput;
        bool m_ShouldActivateNextUpdate;
        bool m_WasCanceled;
        string m_OriginalText = "";

        public SubmitEvent onSubmit { get => m_OnSubmit; set => m_OnSubmit = value; }

        public bool isFocused => m_AllowInput;

        public TMP_Text textComponent { get => m_TextComponent; set => m_TextComponent = value; }

        public string text { get => m_Text; set => SetText(value); }

        protected virtual void SetText(string value)
        {
            value ??= "";
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (value == m_Text) return;
            m_Text = value;
            UpdateLabel();
        }

        protected override void Start() { base.Start(); UpdateLabel(); }

        void UpdateLabel()
        {
            if (m_TextComponent != null)
                m_TextComponent.text = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin
                    ? new string(m_AsteriskChar, m_Text.Length) : m_Text;
            if (m_Placeholder != null) m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable()) return;
            if (!isFocused) m_ShouldActivateNextUpdate = true;
        }

        protected virtual void LateUpdate()
        {
            if (!m_ShouldActivateNextUpdate) return;
            m_ShouldActivateNextUpdate = false;
            if (!isFocused && IsActive() && IsInteractable()) ActivateInputFieldInternal();
        }

        void ActivateInputFieldInternal()
        {
            m_AllowInput = true;
            m_WasCanceled = false;
            m_OriginalText = m_Text;
            var es = EventSystem.current;
            if (es != null && es.currentSelectedGameObject != gameObject && !es.alreadySelecting) es.SetSelectedGameObject(gameObject);
        }

        public void DeactivateInputField(bool clearSelection = false)
        {
            m_ShouldActivateNextUpdate = false;
            if (!m_AllowInput) return;
            m_AllowInput = false;
            if (m_WasCanceled && m_RestoreOriginalTextOnEscape) text = m_OriginalText;
            m_WasCanceled = false;
            var es = EventSystem.current;
            if (clearSelection && es != null && es.currentSelectedGameObject == gameObject && !es.alreadySelecting) es.SetSelectedGameObject(null);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            ActivateInputField();
        }

        /// <summary>
        /// Only Enter and Escape are read in this stub; typed characters never reach the field,
        /// unlike TextMeshPro, which inserts them while focused, so the text changes only through
        /// the text property.
        /// </summary>
        public virtual void OnUpdateSelected(BaseEventData eventData)
        {
            if (!isFocused) return;
            var kb = Keyboard.current;
            if (kb.escapeKey.wasPressedThisFrame)
            {
                m_WasCanceled = true;
                DeactivateInputField();
            }
            else if (kb.enterKey.wasPressedThisFrame || kb.numpadEnterKey.wasPressedThisFrame)
            {
                m_OnSubmit.Invoke(m_Text);
                DeactivateInputField();
            }
            eventData?.Use();
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }
    }
}
