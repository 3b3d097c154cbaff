/*
 * Shows chat lines as text objects instantiated under a container and forwards typed text to
 * ChatClientSendSystem.SendMessage. Each frame, Update reads the keyboard: Enter focuses the input
 * field when it is unfocused and submits when it is focused, and Escape clears and unfocuses it.
 * AddMessage keeps at most maxMessages lines in a first-in-first-out queue and also schedules each
 * line's destruction after messageLifetime seconds. Sender names and message text are wrapped in
 * noparse tags, so any markup they contain is shown as plain text.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.EventSystems;

public class ChatUIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened instance replaces any earlier one.
    /// </summary>
    public static ChatUIManager Instance;

    [Header("UI References")]
    public TMP_InputField inputField;
    public Transform messageContainer;
    public TextMeshProUGUI messagePrefab;
    public ScrollRect scrollRect;

    [Header("Settings")]
    public int maxMessages = 8;
    public float messageLifetime = 10f;

    private Queue<TextMeshProUGUI> messagePool = new Queue<TextMeshProUGUI>();

    private void Awake()
    {
        Instance = this;
        
        // Listen for Enter/Submit on input field
        if (inputField != null)
        {
            inputField.onSubmit.AddListener(OnSubmit);
        }
        
        // Start scroll at bottom
        if (scrollRect != null)
        {
            scrollRect.verticalNormalizedPosition = 0f;
        }
    }

    private void Update()
    {
        var kb = Keyboard.current;
        if (kb == null) return;

        // Open chat
        if (kb.enterKey.wasPressedThisFrame || kb.numpadEnterKey.wasPressedThisFrame)
        {
            if (inputField != null && !inputField.isFocused)
            {
                inputField.ActivateInputField();
                inputField.Select();
            }
            else if (inputField != null && inputField.isFocused)
            {
                // If the onSubmit listener also fires for the same press, the later call finds the
                // text already cleared by CloseChat and returns at the whitespace check.
                SubmitMessage();
            }
        }

        // Close chat (Esc)
        if (kb.escapeKey.wasPressedThisFrame)
        {
            if (inputField != null && inputField.isFocused)
            {
                CloseChat();
            }
        }
    }

    public bool IsChatFocused()
    {
        // Also false while the field's object is inactive in the hierarchy.
        return inputField != null && inputField.gameObject.activeInHierarchy && inputField.isFocused;
    }

    private void OpenChat()
    {
        inputField.ActivateInputField();
    }

    private void CloseChat()
    {
        inputField.text = "";
        inputField.DeactivateInputField();
        if (EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(null);
    }

    private void OnSubmit(string text)
    {
        SubmitMessage();
    }

    private void SubmitMessage()
    {
        // Blank or whitespace-only input is not sent, and the field stays open.
        if (string.IsNullOrWhiteSpace(inputField.text)) return;

        ChatClientSendSystem.SendMessage(inputField.text);
        CloseChat();
    }

    public void AddMessage(string senderName, string message, bool isLocal)
    {
        // Pool management
        if (messagePool.Count >= maxMessages)
        {
            // With maxMessages at 8, the ninth message removes the first.
            var oldest = messagePool.Dequeue();
            // The lifetime timer may already have destroyed this line; Unity then reports it as
            // null, so only its queue slot is freed.
            if (oldest != null)
                Destroy(oldest.gameObject);
        }

        var newMsg = Instantiate(messagePrefab, messageContainer);
        newMsg.gameObject.SetActive(true);

        string color = isLocal ? "#00FF00" : "#00BFFF";
        newMsg.text = $"<color={color}>{EscapeRichText(senderName)}:</color> {EscapeRichText(message)}";
        newMsg.richText = true;

        messagePool.Enqueue(newMsg);

        // Force update layout so text is sized before we scroll
        Canvas.ForceUpdateCanvases();

        // Auto-scroll to bottom
        if (scrollRect != null)
        {
            scrollRect.verticalNormalizedPosition = 0f;
        }

        // Auto-remove after the message lifetime
        Destroy(newMsg.gameObject, messageLifetime);
    }

    private static string EscapeRichText(string value)
    {
        if (string.IsNullOrEmpty(value)) return value;
        // A zero-width space breaks any closing noparse tag in the input, in any letter case, so
        // the text cannot end the wrapper early; for example, "a</noparse><b>" stays literal.
        string inner = Regex.Replace(value, "</noparse", "</\u200Bnoparse", RegexOptions.IgnoreCase);
        return "<noparse>" + inner + "</noparse>";
    }
}
