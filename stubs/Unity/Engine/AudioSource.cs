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
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] float m_SpatialBlend;
        bool m_Playing;
        double m_StartedAt;

        public AudioClip clip { get => m_Clip; set { if (!ReferenceEquals(m_Clip, value)) { m_Clip = value; m_Playing = false; } } }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public float spatialBlend { get => m_SpatialBlend; set => m_SpatialBlend = Mathf.Clamp01(value); }

        static double Now => Time.unscaledTimeAsDouble;
        double Duration => m_Clip ? m_Clip.length / Math.Max(1e-3, Math.Abs(m_Pitch)) : 0.0;

        /// <summary>Playing while the clip has time left (a looping clip plays until stopped).</summary>
        public bool isPlaying => isActiveAndEnabled && m_Playing && (m_Loop || Now - m_StartedAt < Duration);

        public void Play()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (!m_Clip) return;
            m_Playing = true; m_StartedAt = Now;
        }

        public void Stop() => m_Playing = false;

        internal override void OnEngineActivated() { if (m_PlayOnAwake && m_Clip) Play(); }
        internal override void OnEngineDeactivated() => Stop();
    }
}
