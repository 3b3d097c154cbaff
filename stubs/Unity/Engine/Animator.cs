// Engine stand-in: UnityEngine.Animator (parameters by name/hash, current state and clip; no pose evaluation).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip; internal float m_Weight;
        public AnimationClip clip => m_Clip;
        public float weight => m_Weight;
    }

    public struct AnimatorStateInfo
    {
        internal int m_Name, m_FullPath; internal float m_NormalizedTime, m_Length, m_Speed; internal bool m_Loop;
        public int shortNameHash => m_Name;
        public int fullPathHash => m_FullPath;
        public float normalizedTime => m_NormalizedTime;
        public float length => m_Length;
        public float speed => m_Speed;
        public bool loop => m_Loop;
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_Name || h == m_FullPath; }
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] float m_Speed = 1f;
        [SerializeField] bool m_ApplyRootMotion;
        readonly Dictionary<int, (AnimatorControllerParameterType type, float value)> m_Params = new Dictionary<int, (AnimatorControllerParameterType, float)>();
        string m_State;
        float m_StateStart;

        public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set { m_Controller = value; m_State = null; } }
        public float speed { get => m_Speed; set => m_Speed = value; }
        public bool applyRootMotion { get => m_ApplyRootMotion; set => m_ApplyRootMotion = value; }
        public bool isInitialized => m_Controller != null && isActiveAndEnabled;
        public int parameterCount => m_Params.Count;

        /// <summary>A stable 32-bit FNV-1a hash of the name.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (byte b in Encoding.UTF8.GetBytes(name ?? "")) { h ^= b; h *= 16777619; }
                return (int)h;
            }
        }

        void Set(int id, AnimatorControllerParameterType type, float value) => m_Params[id] = (type, value);
        float Get(int id) => m_Params.TryGetValue(id, out var p) ? p.value : 0f;

        public void SetFloat(string name, float value) => Set(StringToHash(name), AnimatorControllerParameterType.Float, value);
        public void SetFloat(int id, float value) => Set(id, AnimatorControllerParameterType.Float, value);
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(StringToHash(name), value, dampTime, deltaTime);

        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float current = Get(id);
            float t = dampTime > 0f ? Mathf.Clamp01(deltaTime / dampTime) : 1f;
            Set(id, AnimatorControllerParameterType.Float, current + (value - current) * t);
        }

        public float GetFloat(string name) => Get(StringToHash(name));
        public float GetFloat(int id) => Get(id);
        public void SetBool(string name, bool value) => Set(StringToHash(name), AnimatorControllerParameterType.Bool, value ? 1f : 0f);
        public void SetBool(int id, bool value) => Set(id, AnimatorControllerParameterType.Bool, value ? 1f : 0f);
        public bool GetBool(string name) => Get(StringToHash(name)) != 0f;
        public bool GetBool(int id) => Get(id) != 0f;
        public void SetInteger(string name, int value) => Set(StringToHash(name), AnimatorControllerParameterType.Int, value);
        public void SetInteger(int id, int value) => Set(id, AnimatorControllerParameterType.Int, value);
        public int GetInteger(string name) => (int)Get(StringToHash(name));
        public int GetInteger(int id) => (int)Get(id);
        public void SetTrigger(string name) => Set(StringToHash(name), AnimatorControllerParameterType.Trigger, 1f);
        public void SetTrigger(int id) => Set(id, AnimatorControllerParameterType.Trigger, 1f);
        public void ResetTrigger(string name) => Set(StringToHash(name), AnimatorControllerParameterType.Trigger, 0f);
        public void ResetTrigger(int id) => Set(id, AnimatorControllerParameterType.Trigger, 0f);

        // ---- states: a state plays the controller's clip of the same name; the first clip is the default state ----

        AnimationClip ClipOf(string state) =>
            m_Controller == null ? null : state == null ? m_Controller.animationClips.FirstOrDefault() : m_Controller.animationClips.FirstOrDefault(c => c != null && c.name == state);

        string CurrentState => m_State ?? ClipOf(null)?.name;

        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            float len = ClipOf(stateName)?.length ?? 0f;
            m_StateStart = Time.time - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * len / Math.Max(1e-5f, Math.Abs(m_Speed)));
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            var clip = m_Controller?.animationClips.FirstOrDefault(c => c != null && StringToHash(c.name) == stateNameHash);
            if (clip != null) Play(clip.name, layer, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName, -1, 0f);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) => Play(stateName, layer, 0f);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) => Play(stateName, layer, normalizedTimeOffset);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) => Play(stateName, -1, 0f);

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var clip = ClipOf(CurrentState);
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { m_Clip = clip, m_Weight = 1f } };
        }

        public int GetCurrentAnimatorClipInfoCount(int layerIndex) => GetCurrentAnimatorClipInfo(layerIndex).Length;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state = CurrentState ?? "";
            var clip = ClipOf(CurrentState);
            float len = clip?.length ?? 0f;
            float elapsed = (Time.time - m_StateStart) * m_Speed;
            return new AnimatorStateInfo
            {
                m_Name = StringToHash(state), m_FullPath = StringToHash("Base Layer." + state),
                m_Length = len, m_Speed = m_Speed, m_Loop = clip?.isLooping ?? false,
                m_NormalizedTime = len > 0f ? elapsed / len : 0f
            };
        }

        public void Rebind() { m_Params.Clear(); m_State = null; m_StateStart = Time.time; }
    }
}
