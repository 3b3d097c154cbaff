// Engine stand-in: Input System Keyboard device (Keyboard.current always exists; its state comes from InputStandIn).
using System;
using System.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Builds one KeyControl per Key value above None. Advance moves each key's posted state into
    /// the frame first, so that anyKey, shift, ctrl and alt can then be derived from the keys just
    /// advanced.
    /// </summary>
    public class Keyboard : InputDevice
    {
        public static Keyboard current { get; } = new Keyboard();

        readonly KeyControl[] m_Keys;
        readonly KeyControl[] m_AllKeys;

        Keyboard() : base("Keyboard")
        {
            int count = Enum.GetValues(typeof(Key)).Cast<int>().Max() + 1;
            m_Keys = new KeyControl[count];
            for (int i = 1; i < count; i++) m_Keys[i] = new KeyControl((Key)i, this);
            m_AllKeys = m_Keys.Skip(1).ToArray();
            anyKey = new AnyKeyControl("anyKey", this);
            shiftKey = new ButtonControl("shift", this);
            ctrlKey = new ButtonControl("ctrl", this);
            altKey = new ButtonControl("alt", this);
        }

        public KeyControl this[Key key]
        {
            get
            {
                int i = (int)key;
                if (i <= 0 || i >= m_Keys.Length) throw new ArgumentOutOfRangeException(nameof(key));
                return m_Keys[i];
            }
        }

        public AnyKeyControl anyKey { get; }
        public ButtonControl shiftKey { get; }
        public ButtonControl ctrlKey { get; }
        public ButtonControl altKey { get; }

        internal void Advance()
        {
            foreach (var k in m_AllKeys) k.Advance();
            anyKey.Combine(m_AllKeys);
            shiftKey.Combine(new ButtonControl[] { leftShiftKey, rightShiftKey });
            ctrlKey.Combine(new ButtonControl[] { leftCtrlKey, rightCtrlKey });
            altKey.Combine(new ButtonControl[] { leftAltKey, rightAltKey });
        }

        /// <summary>
        /// Only these keys have named properties here, fewer than Unity's Keyboard, which has one
        /// for every key; any other key is reached through the indexer.
        /// </summary>
        public KeyControl spaceKey => m_Keys[(int)Key.Space];
        public KeyControl enterKey => m_Keys[(int)Key.Enter];
        public KeyControl tabKey => m_Keys[(int)Key.Tab];
        public KeyControl aKey => m_Keys[(int)Key.A];
        public KeyControl dKey => m_Keys[(int)Key.D];
        public KeyControl eKey => m_Keys[(int)Key.E];
        public KeyControl fKey => m_Keys[(int)Key.F];
        public KeyControl iKey => m_Keys[(int)Key.I];
        public KeyControl lKey => m_Keys[(int)Key.L];
        public KeyControl pKey => m_Keys[(int)Key.P];
        public KeyControl qKey => m_Keys[(int)Key.Q];
        public KeyControl rKey => m_Keys[(int)Key.R];
        public KeyControl sKey => m_Keys[(int)Key.S];
        public KeyControl wKey => m_Keys[(int)Key.W];
        public KeyControl digit5Key => m_Keys[(int)Key.Digit5];
        public KeyControl leftShiftKey => m_Keys[(int)Key.LeftShift];
        public KeyControl rightShiftKey => m_Keys[(int)Key.RightShift];
        public KeyControl leftAltKey => m_Keys[(int)Key.LeftAlt];
        public KeyControl rightAltKey => m_Keys[(int)Key.RightAlt];
        public KeyControl leftCtrlKey => m_Keys[(int)Key.LeftCtrl];
        public KeyControl rightCtrlKey => m_Keys[(int)Key.RightCtrl];
        public KeyControl escapeKey => m_Keys[(int)Key.Escape];
        public KeyControl numpadEnterKey => m_Keys[(int)Key.NumpadEnter];
        public KeyControl f10Key => m_Keys[(int)Key.F10];
    }
}
