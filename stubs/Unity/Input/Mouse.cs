// Engine stand-in: Input System Pointer and Mouse devices (Mouse.current always exists; its state comes from InputStandIn).
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Gives a pointer a position, a delta and a press, and the mouse adds a scroll and five
    /// numbered buttons. Advance brings in each button's posted state before press is derived from
    /// the left button, so press reflects this frame.
    /// </summary>
    public class Pointer : InputDevice
    {
        protected Pointer(string name) : base(name)
        {
            position = new Vector2Control("position", this);
            delta = new DeltaControl("delta", this);
            press = new ButtonControl("press", this);
        }

        public Vector2Control position { get; }
        public DeltaControl delta { get; }
        public ButtonControl press { get; }
    }

    public class Mouse : Pointer
    {
        public static Mouse current { get; } = new Mouse();

        Mouse() : base("Mouse")
        {
            scroll = new DeltaControl("scroll", this);
            leftButton = new ButtonControl("leftButton", this);
            rightButton = new ButtonControl("rightButton", this);
            middleButton = new ButtonControl("middleButton", this);
            forwardButton = new ButtonControl("forwardButton", this);
            backButton = new ButtonControl("backButton", this);
        }

        public DeltaControl scroll { get; }
        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }
        public ButtonControl middleButton { get; }
        public ButtonControl forwardButton { get; }
        public ButtonControl backButton { get; }

        internal ButtonControl Button(int index) => index switch
        {
            0 => leftButton, 1 => rightButton, 2 => middleButton, 3 => forwardButton, 4 => backButton,
            _ => throw new System.ArgumentOutOfRangeException(nameof(index)),
        };

        // Position is absolute; delta is the motion since the previous frame; scroll is what accumulated since then.
        internal void Advance(Vector2 newPosition, Vector2 scrolled)
        {
            Vector2 old = position.ReadValue();
            position.Set(newPosition);
            delta.Set(newPosition - old);
            scroll.Set(scrolled);
            for (int i = 0; i < 5; i++) Button(i).Advance();
            press.Combine(new[] { leftButton });
        }
    }
}
