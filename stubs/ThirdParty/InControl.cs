// Stand-in for the InControl input asset: InputManager.ActiveDevice is one device whose sticks and
// buttons the host sets.
using UnityEngine;

namespace InControl
{
    public static class InputManager
    {
        public static InputDevice ActiveDevice = new InputDevice();
    }

    public class InputControl
    {
        public bool IsPressed;
        public bool WasPressed;
        public static implicit operator bool(InputControl control) => control.IsPressed;
    }

    public class TwoAxisInputControl
    {
        public Vector2 Value;
    }

    public class InputDevice
    {
        public TwoAxisInputControl LeftStick = new TwoAxisInputControl();
        public TwoAxisInputControl RightStick = new TwoAxisInputControl();
        public InputControl Action1 = new InputControl();
        public InputControl LeftTrigger = new InputControl();
        public InputControl RightTrigger = new InputControl();
        public InputControl Command = new InputControl();
        public float LeftStickX => LeftStick.Value.x;
        public float LeftStickY => LeftStick.Value.y;
    }
}
