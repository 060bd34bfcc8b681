/*
 * Translates the game's ButtonCode values and pad axes into Unity's legacy Input calls for up to
 * four pads, indexed 0 to 3. Each method that takes a player index reads one pad, while the
 * overloads without one fold the four pads together, taking the largest stick or trigger reading,
 * or requiring that some pad holds a button. Face, menu, stick and bumper buttons become per-pad
 * joystick key codes. D-pad directions and triggers are read from axes and get their pressed and
 * released edges from the state InputManager buffers each Update. Every threshold comes from
 * InputManager.Instance.Deadzone, so InputManager must be initialized before any of these run.
 */
using UnityEngine;

namespace InputSystem {
    internal static class UnityInputExtensions {
        #region Initialization

        /// <summary>
        /// An axis name is "j", then the 1-based pad number, then an axis suffix; for example, pad
        /// 0's left stick x is "j1x" and pad 2's right trigger is "j310". Unity's GetAxisRaw needs
        /// each such name defined in the project's input axes.
        /// </summary>
        private static string _axisNameFormat = "j{0}{1}";

        #endregion

        #region Axis

        /// <summary>
        /// Returns the stick with the largest squared length across the four pads, so the most
        /// deflected pad wins. On a tie the lower pad is kept, because the comparison is strict,
        /// and zero comes back when every stick is inside its deadzone.
        /// </summary>
        public static Vector2 GetLeftStick() {
            float maxSqrMagnitude = 0f;
            var outputVector2 = Vector2.zero;
            for (int x = 0; x < 4; x++) {
                Vector2 leftStick = GetLeftStick(x);
                if (leftStick.sqrMagnitude > maxSqrMagnitude) {
                    maxSqrMagnitude = leftStick.sqrMagnitude;
                    outputVector2 = leftStick;
                }
            }
            return outputVector2;
        }

        public static Vector2 GetRightStick() {
            float maxSqrMagnitude = 0f;
            var outputVector2 = Vector2.zero;
            for (int x = 0; x < 4; x++) {
                Vector2 rightStick = GetRightStick(x);
                if (rightStick.sqrMagnitude > maxSqrMagnitude) {
                    maxSqrMagnitude = rightStick.sqrMagnitude;
                    outputVector2 = rightStick;
                }
            }
            return outputVector2;
        }

        /// <summary>
        /// Returns the highest trigger value of the four pads; the per-pad readers have already
        /// clipped values below Deadzone to zero.
        /// </summary>
        public static float GetLeftTriggerValue() {
            float maxMagnitude = 0f;

            for (int x = 0; x < 4; x++) {
                float trigger = GetLeftTriggerValue(x);
                if (trigger > maxMagnitude) {
                    maxMagnitude = trigger;
                }
            }
            return maxMagnitude;
        }

        public static float GetRightTriggerValue() {
            float maxMagnitude = 0f;

            for (int x = 0; x < 4; x++) {
                float trigger = GetRightTriggerValue(x);
                if (trigger > maxMagnitude) {
                    maxMagnitude = trigger;
                }
            }
            return maxMagnitude;
        }

        /// <summary>
        /// Uses a radial deadzone, comparing the squared length with Deadzone squared. With 0.15,
        /// (0.10, 0.10) gives 0.02 &lt; 0.0225 and returns zero, while (0.12, 0.10) gives 0.0244
        /// and returns the raw values unscaled.
        /// </summary>
        public static Vector2 GetLeftStick(int player) {
            float x = Input.GetAxisRaw(string.Format(_axisNameFormat, player + 1, 'x'));
            float y = Input.GetAxisRaw(string.Format(_axisNameFormat, player + 1, 'y'));

            if (x*x + y*y < InputManager.Instance.Deadzone*InputManager.Instance.Deadzone)
                return Vector2.zero;

            return new Vector2(x, y);
        }

        #endregion

        #region Buttons

        public static bool IsButtonDown(ButtonCode button) {
            for (int x = 0; x < 4; x++) {
                if (IsButtonDown(x, button))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// D-pad and trigger buttons are checked first because they have no key code; the remaining
        /// buttons map to this pad's joystick button.
        /// </summary>
        public static bool IsButtonDown(int player, ButtonCode button) {
            if (button.IsDPADButton())
                return IsDPADButtonDown(player, button);
            if (button.IsTrigger())
                return IsTriggerButtonDown(player, button);

            var key = button.ToKeyCode(player);
            return Input.GetKey(key);
        }

        //pressed is the same as testing if the button was down this frame, but not last frame.
        public static bool IsButtonPressed(ButtonCode button) {
            // Trace with button A: pad 0 just pressed it and pad 2 has held it since an earlier
            // frame, so the loop finds pad 0 and then returns false at pad 2. Only pads after the
            // first press are checked, so if pad 0 holds A while pad 1 just pressed it, the result
            // is still true.
            bool foundActiveController = false;
            for (int x = 0; x < 4; x++) {
                //we havent found an active controller, see if this controller is pressed
                if (!foundActiveController) {
                    if (IsButtonPressed(x, button)) {
                        foundActiveController = true;
                    }
                } else {
                    //we have found an active controller, make sure everyone else isnt messing with us!
                    if (IsButtonDown(x, button) && !IsButtonPressed(x, button)) {
                        return false;
                    }
                }
            }
            return foundActiveController;
        }

        /// <summary>
        /// D-pad and trigger edges come from the state buffered in InputManager.Update; other
        /// buttons use Unity's key edge for that pad's joystick key code.
        /// </summary>
        public static bool IsButtonPressed(int player, ButtonCode button) {
            if (button.IsTrigger()) {
                // Any trigger other than TriggerLeft uses slot 1.
                int trigger = button == ButtonCode.TriggerLeft ? 0 : 1;
                return InputManager.Instance.CurrentTriggerState[player][trigger] && !InputManager.Instance.PrevTriggerState[player][trigger];
            }
            if (button.IsDPADButton()) {
                InputManager input = InputManager.Instance;
                switch (button) {
                    case ButtonCode.DpadLeft:
                        return input.CurrentDPADState[player][0] && !input.PrevDPADState[player][0];
                    case ButtonCode.DPadRight:
                        return input.CurrentDPADState[player][1] && !input.PrevDPADState[player][1];
                    case ButtonCode.DPadUp:
                        return input.CurrentDPADState[player][2] && !input.PrevDPADState[player][2];
                    case ButtonCode.DPadDown:
                        return input.CurrentDPADState[player][3] && !input.PrevDPADState[player][3];
                    default:
                        return false;
                }
            } else {
                var key = button.ToKeyCode(player);
                return Input.GetKeyDown(key);
            }
        }

        /// <summary>
        /// Mirrors IsButtonPressed: any later pad that still holds the button cancels the release.
        /// </summary>
        public static bool IsButtonReleased(ButtonCode button) {
            // Trace: pad 1 releases B while pad 3 still holds it, so pad 1 sets the flag and pad 3
            // returns false. If instead pad 0 still holds B and pad 1 releases it, the result is
            // true, because pad 0 is checked before any release is found.
            bool foundActiveController = false;
            for (int x = 0; x < 4; x++) {
                //we havent found an active controller, see if this controller is pressed
                if (!foundActiveController) {
                    if (IsButtonReleased(x, button)) {
                        foundActiveController = true;
                    }
                } else {
                    //we have found an active controller, make sure everyone else isnt messing with us!
                    if (IsButtonDown(x, button)) {
                        return false;
                    }
                }
            }
            return foundActiveController;
        }

        public static bool IsButtonReleased(int player, ButtonCode button) {
            if (button.IsTrigger()) {
                int trigger = button == ButtonCode.TriggerLeft ? 0 : 1;
                // True only on the one Update where the trigger drops below Deadzone after being
                // at or above it.
                return !InputManager.Instance.CurrentTriggerState[player][trigger] && InputManager.Instance.PrevTriggerState[player][trigger];
            }
            if (button.IsDPADButton()) {
                InputManager input = InputManager.Instance;
                switch (button) {
                    case ButtonCode.DpadLeft:
                        return !input.CurrentDPADState[player][0] && input.PrevDPADState[player][0];
                    case ButtonCode.DPadRight:
                        return !input.CurrentDPADState[player][1] && input.PrevDPADState[player][1];
                    case ButtonCode.DPadUp:
                        return !input.CurrentDPADState[player][2] && input.PrevDPADState[player][2];
                    case ButtonCode.DPadDown:
                        return !input.CurrentDPADState[player][3] && input.PrevDPADState[player][3];
                    default:
                        return false;
                }
            } else {
                var key = button.ToKeyCode(player);
                // Unity's GetKeyUp gives the release edge of this pad's joystick button code.
                return Input.GetKeyUp(key);
            }
        }

        /// <summary>
        /// Test if a button is a dPad direction with extra conditional button handling
        /// </summary>
        public static bool IsDPADButton(this ButtonCode button) {
            return button == ButtonCode.DPadDown ||
                   button == ButtonCode.DpadLeft ||
                   button == ButtonCode.DPadRight ||
                   button == ButtonCode.DPadUp;
        }

        /// <summary>
        /// Test if a button is a trigger direction with extra conditional button handling
        /// </summary>
        public static bool IsTrigger(this ButtonCode button) {
            return button == ButtonCode.TriggerLeft || button == ButtonCode.TriggerRight;
        }

        /// <summary>
        /// Because the per-pad trigger readers clip values below Deadzone, &gt; 0 here means the
        /// raw value is at least Deadzone. With 0.15, a raw 0.10 reads 0 and counts as up, while a
        /// raw 0.15 stays 0.15 and counts as down.
        /// </summary>
        public static bool IsTriggerButtonDown(int player, ButtonCode button) {
            switch (button) {
                case ButtonCode.TriggerLeft:
                    return GetLeftTriggerValue(player) > 0.0f;
                case ButtonCode.TriggerRight:
                    return GetRightTriggerValue(player) > 0.0f;
            }
            return false;
        }

        /// <summary>
        /// Grab the keycode for the input buttoncode for use with the unity input manager
        /// </summary>
        /// <param name="button"></param>
        public static KeyCode ToKeyCode(this ButtonCode button) {
            // Maps to the any-pad JoystickButton codes. D-pad directions, triggers and any other
            // value give KeyCode.None, which ToKeyCode(button, player) passes through unchanged.
            switch (button) {
                case ButtonCode.A:
                    return KeyCode.JoystickButton0;
                case ButtonCode.B:
                    return KeyCode.JoystickButton1;
                case ButtonCode.X:
                    return KeyCode.JoystickButton2;
                case ButtonCode.Y:
                    return KeyCode.JoystickButton3;
                case ButtonCode.Start:
                    return KeyCode.JoystickButton7;
                case ButtonCode.Select:
                    return KeyCode.JoystickButton6;
                case ButtonCode.RightStick:
                    return KeyCode.JoystickButton9;
                case ButtonCode.LeftStick:
                    return KeyCode.JoystickButton8;
                case ButtonCode.RightBumper:
                    return KeyCode.JoystickButton5;
                case ButtonCode.LeftBumper:
                    return KeyCode.JoystickButton4;
                default:
                    return KeyCode.None;
            }
        }

        public static bool IsDPADButtonDown(int player, ButtonCode button) {
            // A pad index with no entry in GetJoystickNames reports every D-pad direction as up;
            // this check also keeps the name lookup in range.
            if (Input.GetJoystickNames().Length > player) {
                //running on windows, there is a bug with unity 4.5
                if (Input.GetJoystickNames()[player] == "Controller (Xbox One For Windows)") {
                    // Negative horizontal is left and negative vertical is down, and each
                    // direction must pass Deadzone. For example, with 0.15 a reading of -0.2
                    // counts as left and -0.1 counts as neither.
                    switch (button) {
                        case ButtonCode.DpadLeft:
                            return
                                Input.GetAxisRaw(string.Format(_axisNameFormat, player + 1, 7)) <
                                -InputManager.Instance.Deadzone;
                        case ButtonCode.DPadRight:
                            return
                                Input.GetAxisRaw(string.Format(_axisNameFormat, player + 1, 7)) >
                                InputManager.Instance.Deadzone;
                        case ButtonCode.DPadDown:
                            return
                                Input.GetAxisRaw(string.Format(_axisNameFormat, player + 1, 8)) <
                                -InputManager.Instance.Deadzone;
                        case ButtonCode.DPadUp:
                            return
                                Input.GetAxisRaw(string.Format(_axisNameFormat, player + 1, 8)) >
                                InputManager.Instance.Deadzone;
                    }
                } else {
                    switch (button) {
                        case ButtonCode.DpadLeft:
                            return
                                Input.GetAxisRaw(string.Format(_axisNameFormat, player + 1, 6)) <
                                -InputManager.Instance.Deadzone;
                        case ButtonCode.DPadRight:
                            return
                                Input.GetAxisRaw(string.Format(_axisNameFormat, player + 1, 6)) >
                                InputManager.Instance.Deadzone;
                        case ButtonCode.DPadDown:
                            return
                                Input.GetAxisRaw(string.Format(_axisNameFormat, player + 1, 7)) <
                                -InputManager.Instance.Deadzone;
                        case ButtonCode.DPadUp:
                            return
                                Input.GetAxisRaw(string.Format(_axisNameFormat, player + 1, 7)) >
                                InputManager.Instance.Deadzone;
                    }
                }
            }
            // Also reached for buttons that match no case above.
            return false;
        }

        public static float GetLeftTriggerValue(int player) {
            // Readings below Deadzone, negatives included, become 0; anything at or above it is
            // returned raw, not rescaled.
            float value = Input.GetAxisRaw(string.Format(_axisNameFormat, player + 1, 9));
            if (value < InputManager.Instance.Deadzone) {
                value = 0f;
            }
            return value;
        }

        public static float GetRightTriggerValue(int player) {
            float value = Input.GetAxisRaw(string.Format(_axisNameFormat, player + 1, 10));
            if (value < InputManager.Instance.Deadzone) {
                value = 0f;
            }
            return value;
        }

        public static Vector2 GetRightStick(int player) {
            // The right stick uses axes 4 and 5 with the same radial deadzone as the left stick.
            float x = Input.GetAxisRaw(string.Format(_axisNameFormat, player + 1, 4));
            float y = Input.GetAxisRaw(string.Format(_axisNameFormat, player + 1, 5));

            if (x*x + y*y < InputManager.Instance.Deadzone*InputManager.Instance.Deadzone)
                return Vector2.zero;

            return new Vector2(x, y);
        }

        #endregion

        public static KeyCode ToKeyCode(this ButtonCode button, int player) {
            var keyCode = ToKeyCode(button);
            // Only codes in the JoystickButton0..19 block are shifted to a pad; KeyCode.None and
            // any other code are returned as they are.
            if (keyCode < KeyCode.JoystickButton0 || keyCode > KeyCode.JoystickButton19) {
                return keyCode;
            }
            return keyCode.PlayerKeyCode(player);
        }

        public static KeyCode PlayerKeyCode(this KeyCode keyCode, int player) {
            // Unity's KeyCode lays out each joystick's buttons in blocks of 20 after the
            // any-joystick block. So player 0 maps JoystickButton0 to Joystick1Button0, and player
            // 1 maps it to Joystick2Button0.
            return (KeyCode) (((int) keyCode) + (player + 1)*20);
        }
    }
}
