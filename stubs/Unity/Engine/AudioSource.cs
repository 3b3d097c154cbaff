// Engine stand-in: UnityEngine.AudioSource (play state over the clip's length; no sound output).
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_Mute;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] float m_SpatialBlend;
        bool m_Playing, m_Paused;
        double m_StartedAt, m_PausedAt, m_OneShotUntil;

        public AudioClip clip { get => m_Clip; set { if (!ReferenceEquals(m_Clip, value)) { m_Clip = value; m_Playing = false; } } }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = Mathf.Clamp(value, -3f, 3f); }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public float spatialBlend { get => m_SpatialBlend; set => m_SpatialBlend = Mathf.Clamp01(value); }

        static double Now => Time.unscaledTimeAsDouble;
        double Duration => m_Clip ? m_Clip.length / Math.Max(1e-3, Math.Abs(m_Pitch)) : 0.0;

        /// <summary>Playing while the clip has time left (a looping clip plays until stopped), or a one-shot still sounds.</summary>
        public bool isPlaying =>
            isActiveAndEnabled && (m_Playing && !m_Paused && (m_Loop || Now - m_StartedAt < Duration) || Now < m_OneShotUntil);

        public float time
        {
            get
            {
                if (!m_Playing || !m_Clip || m_Clip.length <= 0f) return 0f;
                double t = ((m_Paused ? m_PausedAt : Now) - m_StartedAt) * Math.Abs(m_Pitch);
                return (float)(m_Loop ? t % m_Clip.length : Math.Min(t, m_Clip.length));
            }
            set => m_StartedAt = Now - value / Math.Max(1e-3, Math.Abs(m_Pitch));
        }

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (!m_Clip) return;
            m_Playing = true; m_Paused = false; m_StartedAt = Now;
        }

        public void Play(ulong delay) => Play();
        public void Stop() { m_Playing = false; m_Paused = false; m_OneShotUntil = 0; }
        public void Pause() { if (m_Playing && !m_Paused) { m_Paused = true; m_PausedAt = Now; } }
        public void UnPause() { if (m_Paused) { m_Paused = false; m_StartedAt += Now - m_PausedAt; } }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!clip || !isActiveAndEnabled) return;
            m_OneShotUntil = Math.Max(m_OneShotUntil, Now + clip.length / Math.Max(1e-3, Math.Abs(m_Pitch)));
        }

        internal override void OnEngineActivated() { if (m_PlayOnAwake && m_Clip) Play(); }
        internal override void OnEngineDeactivated() => Stop();
    }
}
