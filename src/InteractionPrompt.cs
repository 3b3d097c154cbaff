/*
 * Shows a single prompt panel that fades in and out through a CanvasGroup's alpha. ShowPrompt runs
 * a fade-in, holds for displayDuration, then fades out. ShowPersistentPrompt shows the prompt at
 * full alpha with no timer. HidePrompt fades out from the current alpha. Only one coroutine runs
 * at a time: the handle is kept in currentCoroutine and stopped before the next one starts, and a
 * finished fade sets it back to null.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class InteractionPrompt : MonoBehaviour
{
    public static InteractionPrompt Instance;

    [Header("References")]
    public GameObject promptPanel;
    public TMP_Text promptText;

    [Header("Settings")]
    public float fadeDuration = 0.2f;
    /// <summary>
    /// Seconds the prompt stays at full alpha before fading out.
    /// </summary>
    public float displayDuration = 3f; // Ekranda kalma süresi

    CanvasGroup canvasGroup;
    Coroutine currentCoroutine;

    private void Start()
    {
        if (Application.isBatchMode) { enabled = false; return; }
    }

    public void ShowPersistentPrompt(string message)
    {
        if (promptText != null)
            promptText.text = message;

        if (currentCoroutine != null)
        {
            // Stops any pending fade so the persistent prompt is not hidden by a timer.
            StopCoroutine(currentCoroutine);
            currentCoroutine = null;
        }

        promptPanel.SetActive(true);
        canvasGroup.alpha = 1f;
    }

    private void Awake()
    {
        // The first instance is kept. Later ones destroy their GameObject, but the rest of Awake
        // still runs.
        if (Instance == null)
            Instance = this;
        else
            Destroy(gameObject);

        canvasGroup = GetComponent<CanvasGroup>();
        // The CanvasGroup is looked up on this object, and if none is found it is added to
        // promptPanel.
        if (canvasGroup == null)
            canvasGroup = promptPanel.AddComponent<CanvasGroup>();

        canvasGroup.alpha = 0f;
    }

    public void ShowPrompt(string message = "Press E")
    {
        if (promptText != null)
            promptText.text = message;

        if (currentCoroutine != null)
            StopCoroutine(currentCoroutine);

        currentCoroutine = StartCoroutine(ShowAndFade());
    }

    public void HidePrompt()
    {
        if (currentCoroutine != null)
            StopCoroutine(currentCoroutine);

        currentCoroutine = StartCoroutine(FadeOut());
    }

    IEnumerator ShowAndFade()
    {
        promptPanel.SetActive(true);

        // Fade In
        float elapsed = 0f;
        // Alpha rises linearly with elapsed time. At 0.2 s and 60 fps that is about 12 frames, and
        // alpha is set to exactly 1 afterwards.
        while (elapsed < fadeDuration)
        {
            elapsed += Time.deltaTime;
            canvasGroup.alpha = Mathf.Lerp(0f, 1f, elapsed / fadeDuration);
            yield return null;
        }
        canvasGroup.alpha = 1f;

        // Wait
        yield return new WaitForSeconds(displayDuration);

        // Fade Out
        elapsed = 0f;
        while (elapsed < fadeDuration)
        {
            elapsed += Time.deltaTime;
            canvasGroup.alpha = Mathf.Lerp(1f, 0f, elapsed / fadeDuration);
            yield return null;
        }
        canvasGroup.alpha = 0f;
        promptPanel.SetActive(false);
        currentCoroutine = null;
    }

    IEnumerator FadeOut()
    {
        float elapsed = 0f;
        while (elapsed < fadeDuration)
        {
            elapsed += Time.deltaTime;
            // The lerp starts from the current alpha each frame with a growing fraction, so alpha
            // falls fast at first. Setting it to 0 afterwards guarantees it ends fully hidden.
            canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, 0f, elapsed / fadeDuration);
            yield return null;
        }
        canvasGroup.alpha = 0f;
        promptPanel.SetActive(false);
        currentCoroutine = null;
    }
}
