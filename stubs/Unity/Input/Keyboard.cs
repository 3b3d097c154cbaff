// Engine stand-in: Input System Keyboard device (Keyboard.current always exists; its state comes from InputStandIn).
using System;
using System.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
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

        public KeyControl spaceKey => m_Keys[(int)Key.Space];
        public KeyControl enterKey => m_Keys[(int)Key.Enter];
        public KeyControl tabKey => m_Keys[(int)Key.Tab];
        public KeyControl backquoteKey => m_Keys[(int)Key.Backquote];
        public KeyControl quoteKey => m_Keys[(int)Key.Quote];
        public KeyControl semicolonKey => m_Keys[(int)Key.Semicolon];
        public KeyControl commaKey => m_Keys[(int)Key.Comma];
        public KeyControl periodKey => m_Keys[(int)Key.Period];
        public KeyControl slashKey => m_Keys[(int)Key.Slash];
        public KeyControl backslashKey => m_Keys[(int)Key.Backslash];
        public KeyControl leftBracketKey => m_Keys[(int)Key.LeftBracket];
        public KeyControl rightBracketKey => m_Keys[(int)Key.RightBracket];
        public KeyControl minusKey => m_Keys[(int)Key.Minus];
        public KeyControl equalsKey => m_Keys[(int)Key.Equals];
        public KeyControl aKey => m_Keys[(int)Key.A];
        public KeyControl bKey => m_Keys[(int)Key.B];
        public KeyControl cKey => m_Keys[(int)Key.C];
        public KeyControl dKey => m_Keys[(int)Key.D];
        public KeyControl eKey => m_Keys[(int)Key.E];
        public KeyControl fKey => m_Keys[(int)Key.F];
        public KeyControl gKey => m_Keys[(int)Key.G];
        public KeyControl hKey => m_Keys[(int)Key.H];
        public KeyControl iKey => m_Keys[(int)Key.I];
        public KeyControl jKey => m_Keys[(int)Key.J];
        public KeyControl kKey => m_Keys[(int)Key.K];
        public KeyControl lKey => m_Keys[(int)Key.L];
        public KeyControl mKey => m_Keys[(int)Key.M];
        public KeyControl nKey => m_Keys[(int)Key.N];
        public KeyControl oKey => m_Keys[(int)Key.O];
        public KeyControl pKey => m_Keys[(int)Key.P];
        public KeyControl qKey => m_Keys[(int)Key.Q];
        public KeyControl rKey => m_Keys[(int)Key.R];
        public KeyControl sKey => m_Keys[(int)Key.S];
        public KeyControl tKey => m_Keys[(int)Key.T];
        public KeyControl uKey => m_Keys[(int)Key.U];
        public KeyControl vKey => m_Keys[(int)Key.V];
        public KeyControl wKey => m_Keys[(int)Key.W];
        public KeyControl xKey => m_Keys[(int)Key.X];
        public KeyControl yKey => m_Keys[(int)Key.Y];
        public KeyControl zKey => m_Keys[(int)Key.Z];
        public KeyControl digit1Key => m_Keys[(int)Key.Digit1];
        public KeyControl digit2Key => m_Keys[(int)Key.Digit2];
        public KeyControl digit3Key => m_Keys[(int)Key.Digit3];
        public KeyControl digit4Key => m_Keys[(int)Key.Digit4];
        public KeyControl digit5Key => m_Keys[(int)Key.Digit5];
        public KeyControl digit6Key => m_Keys[(int)Key.Digit6];
        public KeyControl digit7Key => m_Keys[(int)Key.Digit7];
        public KeyControl digit8Key => m_Keys[(int)Key.Digit8];
        public KeyControl digit9Key => m_Keys[(int)Key.Digit9];
        public KeyControl digit0Key => m_Keys[(int)Key.Digit0];
        public KeyControl leftShiftKey => m_Keys[(int)Key.LeftShift];
        public KeyControl rightShiftKey => m_Keys[(int)Key.RightShift];
        public KeyControl leftAltKey => m_Keys[(int)Key.LeftAlt];
        public KeyControl rightAltKey => m_Keys[(int)Key.RightAlt];
        public KeyControl leftCtrlKey => m_Keys[(int)Key.LeftCtrl];
        public KeyControl rightCtrlKey => m_Keys[(int)Key.RightCtrl];
        public KeyControl leftMetaKey => m_Keys[(int)Key.LeftMeta];
        public KeyControl rightMetaKey => m_Keys[(int)Key.RightMeta];
        public KeyControl contextMenuKey => m_Keys[(int)Key.ContextMenu];
        public KeyControl escapeKey => m_Keys[(int)Key.Escape];
        public KeyControl leftArrowKey => m_Keys[(int)Key.LeftArrow];
        public KeyControl rightArrowKey => m_Keys[(int)Key.RightArrow];
        public KeyControl upArrowKey => m_Keys[(int)Key.UpArrow];
        public KeyControl downArrowKey => m_Keys[(int)Key.DownArrow];
        public KeyControl backspaceKey => m_Keys[(int)Key.Backspace];
        public KeyControl pageDownKey => m_Keys[(int)Key.PageDown];
        public KeyControl pageUpKey => m_Keys[(int)Key.PageUp];
        public KeyControl homeKey => m_Keys[(int)Key.Home];
        public KeyControl endKey => m_Keys[(int)Key.End];
        public KeyControl insertKey => m_Keys[(int)Key.Insert];
        public KeyControl deleteKey => m_Keys[(int)Key.Delete];
        public KeyControl capsLockKey => m_Keys[(int)Key.CapsLock];
        public KeyControl numLockKey => m_Keys[(int)Key.NumLock];
        public KeyControl printScreenKey => m_Keys[(int)Key.PrintScreen];
        public KeyControl scrollLockKey => m_Keys[(int)Key.ScrollLock];
        public KeyControl pauseKey => m_Keys[(int)Key.Pause];
        public KeyControl numpadEnterKey => m_Keys[(int)Key.NumpadEnter];
        public KeyControl numpadDivideKey => m_Keys[(int)Key.NumpadDivide];
        public KeyControl numpadMultiplyKey => m_Keys[(int)Key.NumpadMultiply];
        public KeyControl numpadPlusKey => m_Keys[(int)Key.NumpadPlus];
        public KeyControl numpadMinusKey => m_Keys[(int)Key.NumpadMinus];
        public KeyControl numpadPeriodKey => m_Keys[(int)Key.NumpadPeriod];
        public KeyControl numpadEqualsKey => m_Keys[(int)Key.NumpadEquals];
        public KeyControl numpad0Key => m_Keys[(int)Key.Numpad0];
        public KeyControl numpad1Key => m_Keys[(int)Key.Numpad1];
        public KeyControl numpad2Key => m_Keys[(int)Key.Numpad2];
        public KeyControl numpad3Key => m_Keys[(int)Key.Numpad3];
        public KeyControl numpad4Key => m_Keys[(int)Key.Numpad4];
        public KeyControl numpad5Key => m_Keys[(int)Key.Numpad5];
        public KeyControl numpad6Key => m_Keys[(int)Key.Numpad6];
        public KeyControl numpad7Key => m_Keys[(int)Key.Numpad7];
        public KeyControl numpad8Key => m_Keys[(int)Key.Numpad8];
        public KeyControl numpad9Key => m_Keys[(int)Key.Numpad9];
        public KeyControl f1Key => m_Keys[(int)Key.F1];
        public KeyControl f2Key => m_Keys[(int)Key.F2];
        public KeyControl f3Key => m_Keys[(int)Key.F3];
        public KeyControl f4Key => m_Keys[(int)Key.F4];
        public KeyControl f5Key => m_Keys[(int)Key.F5];
        public KeyControl f6Key => m_Keys[(int)Key.F6];
        public KeyControl f7Key => m_Keys[(int)Key.F7];
        public KeyControl f8Key => m_Keys[(int)Key.F8];
        public KeyControl f9Key => m_Keys[(int)Key.F9];
        public KeyControl f10Key => m_Keys[(int)Key.F10];
        public KeyControl f11Key => m_Keys[(int)Key.F11];
        public KeyControl f12Key => m_Keys[(int)Key.F12];
        public KeyControl oem1Key => m_Keys[(int)Key.OEM1];
        public KeyControl oem2Key => m_Keys[(int)Key.OEM2];
        public KeyControl oem3Key => m_Keys[(int)Key.OEM3];
        public KeyControl oem4Key => m_Keys[(int)Key.OEM4];
        public KeyControl oem5Key => m_Keys[(int)Key.OEM5];
        public KeyControl leftWindowsKey => m_Keys[(int)Key.LeftWindows];
        public KeyControl rightWindowsKey => m_Keys[(int)Key.RightWindows];
        public KeyControl leftAppleKey => m_Keys[(int)Key.LeftApple];
        public KeyControl rightAppleKey => m_Keys[(int)Key.RightApple];
        public KeyControl leftCommandKey => m_Keys[(int)Key.LeftCommand];
        public KeyControl rightCommandKey => m_Keys[(int)Key.RightCommand];
        public KeyControl altGrKey => m_Keys[(int)Key.AltGr];
    }
}
