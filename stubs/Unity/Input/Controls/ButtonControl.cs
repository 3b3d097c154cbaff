// Engine stand-in: Input System controls (UnityEngine.InputSystem.Controls): axis, button, key, Vector2, delta.
using System.Collections.Generic;

namespace UnityEngine.InputSystem.Controls
{
    public class AxisControl : InputControl<float>
    {
        internal float m_Value;
        public AxisControl(string name, InputDevice device) : base(name, device) { }
        public override float ReadValue() => m_Value;
    }

    /// <summary>
    /// A button whose state is this frame's: set by InputStandIn.BeginFrame from what the host posted
    /// since the previous frame. A press and release between two frames counts as both pressed and
    /// released this frame, so a short tap is never lost.
    /// </summary>
    public class ButtonControl : AxisControl
    {
        bool m_Pressed, m_PressedThisFrame, m_ReleasedThisFrame;
        bool m_PostDown, m_PostPressed, m_PostReleased;

        public ButtonControl(string name, InputDevice device) : base(name, device) { }

        public bool isPressed => m_Pressed;
        public bool wasPressedThisFrame => m_PressedThisFrame;
        public bool wasReleasedThisFrame => m_ReleasedThisFrame;

        // Host side: record the physical state (between frames).
        internal void Post(bool down)
        {
            if (down && !m_PostDown) m_PostPressed = true;
            if (!down && m_PostDown) m_PostReleased = true;
            m_PostDown = down;
        }

        // Frame start: what was posted becomes this frame's state.
        internal void Advance()
        {
            SetFrame(m_PostDown, m_PostPressed, m_PostReleased);
            m_PostPressed = m_PostReleased = false;
        }

        internal void SetFrame(bool down, bool pressed, bool released)
        {
            m_Pressed = down;
            m_PressedThisFrame = pressed;
            m_ReleasedThisFrame = released;
            m_Value = down ? 1f : 0f;
        }

        /// <summary>A button that is down while any of its sources is (shiftKey, ctrlKey, altKey, anyKey).</summary>
        internal void Combine(IEnumerable<ButtonControl> sources)
        {
            bool wasDown = m_Pressed, down = false, pressed = false, released = false;
            foreach (var s in sources)
            {
                down |= s.m_Pressed;
                pressed |= s.m_PressedThisFrame;
                released |= s.m_ReleasedThisFrame;
            }
            SetFrame(down, pressed && !wasDown, released && !down);
        }
    }

    public class KeyControl : ButtonControl
    {
        public KeyControl(Key key, InputDevice device) : base(KeyName(key), device) { keyCode = key; }
        public Key keyCode { get; }

        static string KeyName(Key key)
        {
            string s = key.ToString();
            return s.StartsWith("OEM") ? "oem" + s.Substring(3) : char.ToLowerInvariant(s[0]) + s.Substring(1);
        }
    }

    public class AnyKeyControl : ButtonControl
    {
        public AnyKeyControl(string name, InputDevice device) : base(name, device) { }
    }

    public class Vector2Control : InputControl<Vector2>
    {
        public Vector2Control(string name, InputDevice device) : base(name, device)
        {
            x = new AxisControl(name + "/x", device);
            y = new AxisControl(name + "/y", device);
        }

        public AxisControl x { get; }
        public AxisControl y { get; }
        public override Vector2 ReadValue() => new Vector2(x.m_Value, y.m_Value);

        internal void Set(Vector2 v) { x.m_Value = v.x; y.m_Value = v.y; }
    }

    public class DeltaControl : Vector2Control
    {
        public DeltaControl(string name, InputDevice device) : base(name, device) { }
    }
}
