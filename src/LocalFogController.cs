/*
 * Drives the density of the attached VolumetricFogVolume through timed fog events: each event
 * picks a random total length, target density and fade times, shortens the fades to fit a share of
 * the length, then fades up, holds and fades back to zero. Events start from Start when
 * playOnStart is set, and from Update at most once per calendar day while the day-night cycle's
 * hour lies in the schedule window. Only one event coroutine runs at a time; fogRoutine holds it
 * so a new start, StopFog or OnDisable can cancel it, and each of these paths leaves density at
 * zero.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(VolumetricFogVolume))]
public class LocalFogController : MonoBehaviour
{
    [Header("Fog Density")]
    [Tooltip("Possible target densities. One is selected randomly per event.")]
    [Min(0f)] public float[] fogDensities = { 0.04f, 0.07f, 0.10f, 0.14f, 0.18f };

    [Header("Total Event Duration (Minutes)")]
    [Min(0f)] public float minFogTime = 1f;
    [Min(0f)] public float maxFogTime = 2f;

    [Header("Fade In Duration (Minutes)")]
    [Min(0f)] public float fadeInTimeMin = 0.05f;
    [Min(0f)] public float fadeInTimeMax = 0.15f;

    [Header("Fade Out Duration (Minutes)")]
    [Min(0f)] public float fadeOutTimeMin = 0.05f;
    [Min(0f)] public float fadeOutTimeMax = 0.15f;

    [Header("Transition Limit")]
    [Range(0f, 100f)] public float maxTransitionPercentage = 70f;

    [Header("Startup")]
    public bool playOnStart = true;

    [Header("Schedule")]
    [Range(0f, 23.99f)] public float startHour = 6f;
    [Range(0f, 23.99f)] public float endHour = 9f;

    private VolumetricFogVolume fogVolume;
    private Coroutine fogRoutine;

    private System.DateTime lastFogEventDate = System.DateTime.MinValue;
    /// <summary>
    /// Day-of-year of the last scheduled event; -1 lets the first in-window frame start one.
    /// </summary>
    private int lastEventDay = -1;

    private void Awake()
    {
        fogVolume = GetComponent<VolumetricFogVolume>();
    }

    private void Update()
    {
        // your RealTime clock
        var cycle = RealTimeDayNightCycle.Instance;
        if (cycle == null || !cycle.HasServerTime)
            return;

        // get current hour from your custom system
        float currentHour = cycle.GetCurrentHour();

        // outside valid window
        if (currentHour < startHour || currentHour >= endHour)
            return;

        // most basic anti-spam:
        // day changed or first event of day
        int currentDay = System.DateTime.Now.DayOfYear;

        // Start does not set lastEventDay, so the first in-window frame still starts an event and
        // replaces one already running from Start.
        if (lastEventDay == currentDay)
            return;

        lastEventDay = currentDay;

        StartFogEvent();
    }
    private void Start()
    {
        fogVolume.density = 0f;

        if (playOnStart)
            StartFogEvent();
    }    

    public void StartFogEvent()
    {
        // Restarting cancels the running event first; its density is not reset here, but
        // FogEventRoutine sets it to zero on its first step.
        if (fogRoutine != null)
            StopCoroutine(fogRoutine);

        fogRoutine = StartCoroutine(FogEventRoutine());
    }

    public void StopFog()
    {
        if (fogRoutine != null)
            StopCoroutine(fogRoutine);

        fogRoutine = null;

        if (fogVolume != null)
            fogVolume.density = 0f;
    }

    private IEnumerator FogEventRoutine()
    {
        fogVolume.density = 0f;

        // With no densities the event ends at once and density stays zero.
        if (fogDensities == null || fogDensities.Length == 0)
        {
            fogRoutine = null;
            yield break;
        }

        // random zwischen min und max = Gesamtzeit in Minuten
        float fogTime = Random.Range(
    Mathf.Min(minFogTime, maxFogTime),
    Mathf.Max(minFogTime, maxFogTime)) * 60f;

        // Integer Random.Range excludes the upper bound, so every index is valid.
        float targetDensity = fogDensities[Random.Range(0, fogDensities.Length)];

        float fadeIn = Random.Range(
            Mathf.Min(fadeInTimeMin, fadeInTimeMax),
            Mathf.Max(fadeInTimeMin, fadeInTimeMax)) * 60f;

        float fadeOut = Random.Range(
            Mathf.Min(fadeOutTimeMin, fadeOutTimeMax),
            Mathf.Max(fadeOutTimeMin, fadeOutTimeMax)) * 60f;

        // Regler: max % der fogTime dürfen für Übergänge genutzt werden
        float maxTransitionTime = fogTime * (maxTransitionPercentage / 100f);
        float totalTransitionTime = fadeIn + fadeOut;

        // falls fadeIn + fadeOut zu lang sind, proportional kürzen
        if (totalTransitionTime > maxTransitionTime && totalTransitionTime > 0f)
        {
            float scale = maxTransitionTime / totalTransitionTime;
            fadeIn *= scale;
            fadeOut *= scale;
        }

        yield return FadeDensity(0f, targetDensity, fadeIn);

        // The hold fills whatever remains of fogTime after both fades; the clamp keeps it from
        // going negative.
        float middleTime = Mathf.Max(0f, fogTime - fadeIn - fadeOut);
        yield return new WaitForSeconds(middleTime);

        yield return FadeDensity(targetDensity, 0f, fadeOut);

        fogVolume.density = 0f;
        fogRoutine = null;
    }

    private IEnumerator FadeDensity(float startDensity, float endDensity, float duration)
    {
        // A zero duration snaps straight to the end value.
        if (duration <= 0f)
        {
            fogVolume.density = endDensity;
            yield break;
        }

        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // The clamp keeps the last frame from overshooting when elapsed passes duration.
            float t = Mathf.Clamp01(elapsed / duration);

            fogVolume.density = Mathf.Lerp(startDensity, endDensity, t);
            yield return null;
        }

        // Sets the exact end value after the loop.
        fogVolume.density = endDensity;
    }

    private void OnDisable()
    {
        if (fogRoutine != null)
        {
            StopCoroutine(fogRoutine);
            fogRoutine = null;
        }

        if (fogVolume != null)
            fogVolume.density = 0f;
    }
}
