// Engine stand-in: UnityEngine.Animator (float and bool parameters by name, the current clip; no pose evaluation).
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip;
        public AnimationClip clip => m_Clip;
    }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        readonly Dictionary<int, float> m_Params = new Dictionary<int, float>();

        public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set => m_Controller = value; }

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

        public void SetFloat(string name, float value) => m_Params[StringToHash(name)] = value;
        public float GetFloat(string name) => m_Params.TryGetValue(StringToHash(name), out var v) ? v : 0f;
        public void SetBool(string name, bool value) => m_Params[StringToHash(name)] = value ? 1f : 0f;
        public bool GetBool(string name) => m_Params.TryGetValue(StringToHash(name), out var v) && v != 0f;

        /// <summary>Nothing changes state here, so the controller's default state (its first clip) is the current one.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var clip = m_Controller == null ? null : m_Controller.animationClips.FirstOrDefault();
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { m_Clip = clip } };
        }
    }
}
