/*
 * A single modal panel with a title, a message and two buttons whose actions the caller supplies.
 * Show fills in the text, swaps in the given listeners and opens the panel. Close, or Escape while
 * the panel is open, drops the listeners and hides it. Other code reaches the panel through the
 * static Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using TMPro;
using UnityEngine.Events;
using Unity.Entities;
using Unity.NetCode;
using Unity.Collections;

public class InteractionPanel : MonoBehaviour
{
    /// <summary>
    /// Set by every Awake, so the last instance to wake is the one used.
    /// </summary>
    public static InteractionPanel Instance;

    [Header("Panel")]
    public GameObject panel;

    [Header("Text")]
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI messageText;

    [Header("Buttons")]
    public Button button1;
    public TextMeshProUGUI button1Text;

    public Button button2;
    public TextMeshProUGUI button2Text;

    private void Awake()
    {
        Instance = this;

        if (panel == null)
            panel = gameObject;

        panel.SetActive(false);
    }

    private void Update()
    {
        // Keyboard.current is null when no keyboard is connected.
        if (Keyboard.current == null)
            return;

        if (Keyboard.current.escapeKey.wasPressedThisFrame)
        {
            if (panel != null && panel.activeSelf)
                Close();
        }
    }
    public void Show(
        string title,
        string message,
        string button1Label,
        UnityAction button1Action,
        string button2Label,
        UnityAction button2Action
    )
    {
        titleText.text = title;
        messageText.text = message;

        button1Text.text = button1Label;
        button2Text.text = button2Label;

        // Temizle
        button1.onClick.RemoveAllListeners();
        button2.onClick.RemoveAllListeners();

        // ✅ ACTION VARSA EKLE
        if (button1Action != null)
            button1.onClick.AddListener(button1Action);
        // else → default olarak RemoveAllListeners zaten yapıldı
        // Button ama action yok, tıklansa bir şey olmayacak

        if (button2Action != null)
            button2.onClick.AddListener(button2Action);

        panel.SetActive(true);
    }

    public void Close()
    {
        // Listeners are cleared so a stale action cannot run after the panel closes.
        button1.onClick.RemoveAllListeners();
        button2.onClick.RemoveAllListeners();
        panel.SetActive(false);
    }
}
