// Engine stand-in: Input System InputControl / InputControl<TValue> / InputDevice (the control tree as the game reads it).
namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Names each control and ties it to a device, and a device stands as its own device.
    /// </summary>
    public abstract class InputControl
    {
        protected InputControl(string name, InputDevice device) { this.name = name; this.device = device ?? this as InputDevice; }

        public string name { get; }
        public InputDevice device { get; }
        public override string ToString() => device == this ? "/" + name : "/" + device.name + "/" + name;
    }

    public abstract class InputControl<TValue> : InputControl where TValue : struct
    {
        protected InputControl(string name, InputDevice device) : base(name, device) { }
        public abstract TValue ReadValue();
    }

    public abstract class InputDevice : InputControl
    {
        protected InputDevice(string name) : base(name, null) { }
    }
}
