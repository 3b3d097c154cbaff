// Engine stand-in: the host's way in to the Input System devices (no Unity counterpart; the host plays the OS).
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// The host posts key, mouse-button, position and scroll changes at any time (from any thread);
    /// BeginFrame, called once at the start of each frame before scripts run, turns them into this
    /// frame's isPressed / wasPressedThisFrame / wasReleasedThisFrame, position, delta and scroll,
    /// which then stay fixed for the whole frame.
    /// </summary>
    public static class InputStandIn
    {
        static readonly object s_Gate = new object();
        static Vector2 s_MousePosition;
        static Vector2 s_Scroll;

        public static void SetKey(Key key, bool down)
        {
            lock (s_Gate) Keyboard.current[key].Post(down);
        }

        /// <summary>0 left, 1 right, 2 middle (3 forward, 4 back).</summary>
        public static void SetMouseButton(int button, bool down)
        {
            lock (s_Gate) Mouse.current.Button(button).Post(down);
        }

        public static void SetMousePosition(Vector2 pos)
        {
            lock (s_Gate) s_MousePosition = pos;
        }

        public static void AddScroll(Vector2 delta)
        {
            lock (s_Gate) s_Scroll += delta;
        }

        public static void BeginFrame()
        {
            lock (s_Gate)
            {
                Keyboard.current.Advance();
                Mouse.current.Advance(s_MousePosition, s_Scroll);
                s_Scroll = Vector2.zero;
            }
        }
    }
}
