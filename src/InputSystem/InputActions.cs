using System;
using System.Text;
using UnityEngine;

namespace InputSystem {
    /// <summary>
    /// Input Actions are a way to abstract input buttons to a predefined input supported
    /// by the game. This allows for the end user to configure their own controls despite
    /// the game. Input Actions can have multiple keys, buttons, axis associated to them, 
    /// allowing for multiple input types to be used with one action.
    /// Input Actions can also be tested against as either a button state or value
    /// combo:
    ///    Button: down  -> the button/key is held down
    ///    Button: up    -> the button/key is not held down
    ///    Button: pressed   -> the button/key was just pressed
    ///    Button: released  -> the button/key was just released
    ///    Value: (flaot)    -> the value of the input button/axis(s) ex: [0.4].  any buttons down == 1.0f
    /// </summary>
    public class InputActions : Singleton<InputActions> {
        /// <summary>
        /// Filled only in Initialize; every instance lookup below assumes Initialize has already
        /// run.
        /// </summary>
        private UserActionMap _actionMap;

        public UserActionMap ActionMap {
            get { return _actionMap; }
        }

        public override void Initialize() {
            // Save straight after Load so the file on disk lists every action, including any the
            // stored file lacked.
            _actionMap = UserActionMap.Load();
            // save here as well as load to ensure file has all actions 
            _actionMap.Save();
            // Base initialization runs last, so the map is already in place once the singleton
            // reports itself initialized.
            base.Initialize();
        }

        /// <summary>
        /// Each axis value, indexed by Axis, as the last two Updates sampled it; an axis release
        /// spans exactly one Update, as the D-pad's does in InputManager.
        /// </summary>
        private readonly float[] _prevAxisValues = new float[Enum.GetValues(typeof (Axis)).Length];
        private readonly float[] _currentAxisValues = new float[Enum.GetValues(typeof (Axis)).Length];

        protected void Update() {
            foreach (Axis axis in Enum.GetValues(typeof (Axis))) {
                _prevAxisValues[(int) axis] = _currentAxisValues[(int) axis];
                _currentAxisValues[(int) axis] = GetAxis(axis);
            }
        }

        /// <summary>
        /// Get the value of the input, 0: not pressed, 1: max input (value > 0). Gets the highest value, useful for triggers
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static float ActionValue(InputAction action) {
            // The static helpers below all forward to the singleton and read input across all four
            // gamepads, keyboard and mouse together.
            return Singleton<InputActions>.Instance.GetActionValue(action);
        }

        /// <summary>
        /// Tests if action button is currently down
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static bool ActionButtonDown(InputAction action) {
            return Singleton<InputActions>.Instance.IsActionButtonDown(action);
        }

        /// <summary>
        /// Test if key is just pressed
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static bool ActionButtonPressed(InputAction action) {
            return Singleton<InputActions>.Instance.IsActionButtonPressed(action);
        }

        /// <summary>
        /// Tests if key was just released
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public static bool ActionButtonReleased(InputAction action) {
            return Singleton<InputActions>.Instance.IsActionButtonReleased(action);
        }

        /// <summary>
        /// Test if key is just pressed, optionally also accepting axis input
        /// </summary>
        /// <param name="action"></param>
        /// <param name="acceptAxisInput"></param>
        /// <returns></returns>
        public static bool ActionButtonPressed(InputAction action, bool acceptAxisInput) {
            // This overload always checks both keyboard and gamepad bindings; only the axis test
            // can be switched off.
            return Singleton<InputActions>.Instance.IsActionButtonPressed(action, InputData.InputType.Both,
                                                                          acceptAxisInput);
        }

        /// <summary>
        /// Get the value of the input, 0: not pressed, 1: max input (value > 0). Gets the highest value, useful for triggers
        /// </summary>
        /// <param name="action"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static float ActionValue(InputAction action, InputData.InputType type) {
            return Singleton<InputActions>.Instance.GetActionValue(action, type);
        }

        /// <summary>
        /// Tests if action button is currently down
        /// </summary>
        /// <param name="action"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool ActionButtonDown(InputAction action, InputData.InputType type) {
            return Singleton<InputActions>.Instance.IsActionButtonDown(action, type);
        }

        /// <summary>
        /// Test if key is just pressed
        /// </summary>
        /// <param name="action"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool ActionButtonPressed(InputAction action, InputData.InputType type) {
            return Singleton<InputActions>.Instance.IsActionButtonPressed(action, type);
        }

        /// <summary>
        /// Tests if key was just released
        /// </summary>
        /// <param name="action"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool ActionButtonReleased(InputAction action, InputData.InputType type) {
            return Singleton<InputActions>.Instance.IsActionButtonReleased(action, type);
        }

        public float GetActionValue(InputAction action) {
            return GetActionValue(action, InputData.InputType.Both);
        }

        /// <summary>
        /// Keys and buttons short-circuit to 1, so a held key always beats a partial stick value.
        /// Axes return the largest value above the scaled dead zone, else 0.
        /// </summary>
        public float GetActionValue(InputAction action, InputData.InputType type) {
            InputData inputData = _actionMap.GetInputData(action, type);
            // look up keys
            foreach (KeyCode key in inputData.Keys)
                if (InputManager.KeyDown(key))
                    return 1f;
            // lookup gamepad
            foreach (ButtonCode button in inputData.Buttons)
                if (InputManager.ButtonDown(button))
                    return 1f;
            // lookup axes
            float value = 0f;
            foreach (Axis axis in inputData.Axes) {
                // GetAxis returns only the positive part of one direction, so value stays in 0..1.
                float axisValue = GetAxis(axis); //input value is the max joystick/button press
                // The dead zone is scaled by about 0.707; for example a Deadzone of 0.3 needs an
                // axis value above roughly 0.21 to count.
                if (axisValue > value && axisValue > InputManager.Instance.Sqrt2Over2*inputData.Deadzone)
                    value = axisValue;
            }
            return value;
        }

        public bool IsActionButtonDown(InputAction action) {
            return IsActionButtonDown(action, InputData.InputType.Both);
        }

        /// <summary>
        /// Any single key, button or axis in the mapping is enough; an empty mapping returns false.
        /// </summary>
        public bool IsActionButtonDown(InputAction action, InputData.InputType type) {
            //grab mapping
            InputData inputData = _actionMap.GetInputData(action, type);
            //testcurrent key down
            foreach (KeyCode key in inputData.Keys)
                if (InputManager.KeyDown(key))
                    return true;
            //test current gamepad button
            foreach (ButtonCode button in inputData.Buttons)
                if (InputManager.ButtonDown(button))
                    return true;
            //test current analog [outside of deadzone] [only test joystick axis]
            foreach (Axis axis in inputData.Axes)
                if (IsAxisModified(axis, InputManager.Instance.Sqrt2Over2*inputData.Deadzone))
                    return true;

            return false;
        }

        //same as isbuttndown, but press
        public bool IsActionButtonPressed(InputAction action) {
            return IsActionButtonPressed(action, InputData.InputType.Both);
        }

        public bool IsActionButtonPressed(InputAction action, InputData.InputType type) {
            return IsActionButtonPressed(action, type, true);
        }

        /// <summary>
        /// Passing false for acceptAxisInput makes only key and button edges count, so a held stick
        /// does not fire every frame.
        /// </summary>
        public bool IsActionButtonPressed(InputAction action, InputData.InputType type, bool acceptAxisInput) {
            //grab mapping
            InputData inputData = _actionMap.GetInputData(action, type);
            //test current key just pressed
            foreach (KeyCode key in inputData.Keys)
                if (InputManager.KeyPressed(key))
                    return true;
            //test current gamepad button just pressed
            foreach (ButtonCode button in inputData.Buttons)
                if (InputManager.ButtonPressed(button))
                    return true;

            //test current analog [outside of deadzone] [only test joystick axis]
            if (acceptAxisInput)
                foreach (Axis axis in inputData.Axes)
                    if (IsAxisModified(axis, InputManager.Instance.Sqrt2Over2*inputData.Deadzone))
                        return true;

            return false;
        }

        //same as isbuttndown, but released
        public bool IsActionButtonReleased(InputAction action) {
            return IsActionButtonReleased(action, InputData.InputType.Both);
        }

        public bool IsActionButtonReleased(InputAction action, InputData.InputType type) {
            //grab mapping
            InputData inputData = _actionMap.GetInputData(action, type);
            //test current key just released
            foreach (KeyCode key in inputData.Keys)
                if (InputManager.KeyReleased(key))
                    return true;
            //test current gamepad button just released
            foreach (ButtonCode button in inputData.Buttons)
                if (InputManager.ButtonReleased(button))
                    return true;
            //test current analog [outside of deadzone] [only test joystick axis]
            //input was pressed last Update and is not now
            float deadzone = InputManager.Instance.Sqrt2Over2*inputData.Deadzone;
            foreach (Axis axis in inputData.Axes)
                if (_prevAxisValues[(int) axis] > deadzone && _currentAxisValues[(int) axis] <= deadzone)
                    return true;

            return false;
        }

        private bool IsAxisModified(Axis axis) {
            return IsAxisModified(axis, 0f);
        }

        /// <summary>
        /// The comparison is strict, so a value exactly equal to the dead zone is not modified.
        /// </summary>
        private bool IsAxisModified(Axis axis, float deadzone) {
            return GetAxis(axis) > deadzone;
        }

        /// <summary>
        /// Get the raw Axis value 0..1. All Axis values should be positive by this call
        /// </summary>
        /// <param name="axis"></param>
        /// <returns></returns>
        private float GetAxis(Axis axis) {
            // A negative stick y maps to Up and a positive y to Down; the vertical sign is read
            // the other way round from x.
            switch (axis) {
                case Axis.LeftStickUp:
                    return InputManager.LeftStickValue().y < 0 ? Mathf.Abs(InputManager.LeftStickValue().y) : 0;
                case Axis.LeftStickLeft:
                    return InputManager.LeftStickValue().x < 0 ? Mathf.Abs(InputManager.LeftStickValue().x) : 0;
                case Axis.LeftStickRight:
                    return InputManager.LeftStickValue().x > 0 ? InputManager.LeftStickValue().x : 0;
                case Axis.LeftStickDown:
                    return InputManager.LeftStickValue().y > 0 ? InputManager.LeftStickValue().y : 0;
                case Axis.RightStickUp:
                    return InputManager.RightStickValue().y < 0 ? Mathf.Abs(InputManager.RightStickValue().y) : 0;
                case Axis.RightStickLeft:
                    return InputManager.RightStickValue().x < 0 ? Mathf.Abs(InputManager.RightStickValue().x) : 0;
                case Axis.RightStickRight:
                    return InputManager.RightStickValue().x > 0 ? InputManager.RightStickValue().x : 0;
                case Axis.RightStickDown:
                    return InputManager.RightStickValue().y > 0 ? InputManager.RightStickValue().y : 0;

                case Axis.LeftTrigger:
                    return InputManager.LeftTriggerValue();
                case Axis.RightTrigger:
                    return InputManager.RightTriggerValue();
                // Unlike the sticks, the engine reads upward mouse motion as a positive Mouse Y.
                case Axis.MouseUp:
                    return Input.GetAxis("Mouse Y") > 0 ? Input.GetAxis("Mouse Y") : 0;
                case Axis.MouseLeft:
                    return Input.GetAxis("Mouse X") < 0 ? Mathf.Abs(Input.GetAxis("Mouse X")) : 0;
                case Axis.MouseRight:
                    return Input.GetAxis("Mouse X") > 0 ? Input.GetAxis("Mouse X") : 0;
                case Axis.MouseDown:
                    return Input.GetAxis("Mouse Y") < 0 ? Mathf.Abs(Input.GetAxis("Mouse Y")) : 0;
                // Unlisted axes read as 0, so they never pass a dead zone.
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Debug dump with one line per InputAction enum value, using the Both input type.
        /// </summary>
        public string AllActionStates() {
            var builder = new StringBuilder();
            foreach (InputAction action in Enum.GetValues(typeof (InputAction)))
                builder.AppendFormat("{0}: {1}\n", Enum.GetName(typeof (InputAction), action),
                                     IsActionButtonDown(action).ToString());
            return builder.ToString();
        }

        public string AllActionValues() {
            var builder = new StringBuilder();
            foreach (InputAction action in Enum.GetValues(typeof (InputAction)))
                builder.AppendFormat("{0}: {1}\n", Enum.GetName(typeof (InputAction), action),
                                     GetActionValue(action).ToString());
            return builder.ToString();
        }
    }
}
