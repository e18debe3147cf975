// Small replacement for the InControl game pad library, written from its callers in src/: one
// active device whose controls report WasPressed in the one frame they were pressed. The host presses
// a control with Press().
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public enum InputControlType { DPadUp, DPadDown, DPadLeft, DPadRight, Action1, Action2, LeftBumper, RightBumper, LeftTrigger, RightTrigger, Start, Back }

    public class InputControl
    {
        int pressedFrame = -1;

        public bool WasPressed { get { return pressedFrame == Time.frameCount; } }

        /// <summary>For the host: presses the control for the next frame.</summary>
        public void Press() { pressedFrame = Time.frameCount; }
    }

    public class InputDevice
    {
        readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();

        public InputControl GetControl(InputControlType type)
        {
            if (!controls.ContainsKey(type)) controls[type] = new InputControl();
            return controls[type];
        }

        public InputControl DPadUp { get { return GetControl(InputControlType.DPadUp); } }
        public InputControl DPadDown { get { return GetControl(InputControlType.DPadDown); } }
        public InputControl DPadLeft { get { return GetControl(InputControlType.DPadLeft); } }
        public InputControl DPadRight { get { return GetControl(InputControlType.DPadRight); } }
        public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
        public InputControl Action2 { get { return GetControl(InputControlType.Action2); } }
        public InputControl LeftBumper { get { return GetControl(InputControlType.LeftBumper); } }
        public InputControl RightBumper { get { return GetControl(InputControlType.RightBumper); } }
        public InputControl LeftTrigger { get { return GetControl(InputControlType.LeftTrigger); } }
        public InputControl RightTrigger { get { return GetControl(InputControlType.RightTrigger); } }
    }

    public static class InputManager
    {
        /// <summary>Never null.</summary>
        public static InputDevice ActiveDevice { get; private set; } = new InputDevice();

        internal static void Reset() { ActiveDevice = new InputDevice(); }
    }
}
