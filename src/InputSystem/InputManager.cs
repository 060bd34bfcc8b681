/*
 * Samples the keyboard and up to four game pads for the rest of the input code. Keyboard queries
 * go straight to Unity's Input, while pad queries go through UnityInputExtensions, whose overloads
 * without a player index combine all four pads. Initialize must run before Update does anything,
 * because it allocates the per-pad buffers. After that, each Update copies the current D-pad and
 * trigger states into the previous buffers and samples them again, so UnityInputExtensions can
 * derive pressed and released edges for these axis-backed buttons, which have no key edge of their
 * own.
 */
using System;
using System.Text;
using UnityEngine;

namespace InputSystem {
    public class InputManager : Singleton<InputManager> {
        private bool[][] _currentDPADState; //keep with current state of dpad
        private bool[][] _currentTriggerState; //keep with current state of triggers
        /// <summary>
        /// UnityInputExtensions reads this as the threshold for sticks (measured against the
        /// stick's length), for triggers and for D-pad axes, so raising it makes every pad query
        /// less sensitive.
        /// </summary>
        public float Deadzone = 0.15f;
        public float MenuDeadzone = 0.33f; //deadzone for menu input, not all the same!
        private bool[][] _prevDPADState; //keep track of previous frames
        private bool[][] _prevTriggerState; //keep track of previous frames
        /// <summary>
        /// Initialize sets this to about 0.7071. InputActions multiplies an action's deadzone by
        /// it, so a deadzone of 0.2 becomes a per-direction threshold of about 0.141.
        /// </summary>
        internal float Sqrt2Over2; //constant for axis with two value outputs instead of one

        /// <summary>
        /// These accessors hand out the live arrays, indexed [pad][slot], and Update overwrites
        /// them in place each frame.
        /// </summary>
        internal bool[][] PrevDPADState {
            get { return _prevDPADState; }
        }

        internal bool[][] CurrentDPADState {
            get { return _currentDPADState; }
        }

        internal bool[][] PrevTriggerState {
            get { return _prevTriggerState; }
        }

        internal bool[][] CurrentTriggerState {
            get { return _currentTriggerState; }
        }

        /// <summary>
        /// The buffers are [4][4] for the D-pad slots (0 left, 1 right, 2 up, 3 down) and [4][2]
        /// for the triggers (0 left, 1 right). These slot numbers must match the ones
        /// UnityInputExtensions reads.
        /// </summary>
        public override void Initialize() {
            Sqrt2Over2 = Mathf.Sqrt(2)/2;
            _prevDPADState = new bool[4][];
            _currentDPADState = new bool[4][];
            _prevTriggerState = new bool[4][];
            _currentTriggerState = new bool[4][];
            for (int y = 0; y < 4; y++) {
                _prevDPADState[y] = new bool[4];
                _currentDPADState[y] = new bool[4];
                _prevTriggerState[y] = new bool[2];
                _currentTriggerState[y] = new bool[2];
            }
            base.Initialize();
        }

        protected void Update() {
            // This check keeps Update from touching the arrays before Initialize has allocated
            // them.
            if (Initialized) {
                //move previous states into buffer
                for (int y = 0; y < 4; ++y) {
                    // Previous must be copied before current is resampled; in the other order,
                    // previous would equal current and no edge would ever be seen.
                    _prevDPADState[y][0] = _currentDPADState[y][0];
                    _prevDPADState[y][1] = _currentDPADState[y][1];
                    _prevDPADState[y][2] = _currentDPADState[y][2];
                    _prevDPADState[y][3] = _currentDPADState[y][3];
                    _prevTriggerState[y][0] = _currentTriggerState[y][0];
                    _prevTriggerState[y][1] = _currentTriggerState[y][1];

                    //grab current
                    _currentDPADState[y][0] = ButtonDown(y, ButtonCode.DpadLeft);
                    _currentDPADState[y][1] = ButtonDown(y, ButtonCode.DPadRight);
                    _currentDPADState[y][2] = ButtonDown(y, ButtonCode.DPadUp);
                    _currentDPADState[y][3] = ButtonDown(y, ButtonCode.DPadDown);
                    // A trigger counts as down once its value clears Deadzone, so its edges here
                    // are crossings of that threshold.
                    _currentTriggerState[y][0] = ButtonDown(y, ButtonCode.TriggerLeft);
                    _currentTriggerState[y][1] = ButtonDown(y, ButtonCode.TriggerRight);
                }
            }
        }

        #region Keyboard Input

        public static bool KeyDown(KeyCode key) {
            return Input.GetKey(key);
        }

        /// <summary>
        /// Means not held this frame, the opposite of KeyDown; it is not a release edge, which is
        /// what KeyReleased gives.
        /// </summary>
        public static bool KeyUp(KeyCode key) {
            return !Input.GetKey(key);
        }

        public static bool KeyPressed(KeyCode key) {
            return Input.GetKeyDown(key);
        }

        public static bool KeyReleased(KeyCode key) {
            return Input.GetKeyUp(key);
        }

        /// <summary>
        /// Returns the first key, in KeyCode enum order, that went down this frame, or null when
        /// none did. When several keys go down in the same frame, only one is reported.
        /// </summary>
        public static KeyCode? GetKeyPressed() {
            foreach (KeyCode key in Enum.GetValues(typeof (KeyCode)))
                if (KeyPressed(key))
                    return key;

            return null;
        }

        #endregion

        #region Game Controller - Buttons

        /// <summary>
        /// Without a player index, this is true when any of the four pads holds the button.
        /// </summary>
        public static bool ButtonDown(ButtonCode button) {
            return UnityInputExtensions.IsButtonDown(button);
        }

        public static bool ButtonDown(int player, ButtonCode button) {
            return UnityInputExtensions.IsButtonDown(player, button);
        }

        public static bool ButtonUp(ButtonCode button) {
            return !ButtonDown(button);
        }

        public static bool ButtonUp(int player, ButtonCode button) {
            return !ButtonDown(player, button);
        }

        /// <summary>
        /// The all-pads press and release checks reject an edge when a later pad already holds the
        /// button.
        /// </summary>
        public static bool ButtonPressed(ButtonCode button) {
            return UnityInputExtensions.IsButtonPressed(button);
        }

        public static bool ButtonPressed(int player, ButtonCode button) {
            return UnityInputExtensions.IsButtonPressed(player, button);
        }

        public static bool ButtonReleased(ButtonCode button) {
            return UnityInputExtensions.IsButtonReleased(button);
        }

        public static bool ButtonReleased(int player, ButtonCode button) {
            return UnityInputExtensions.IsButtonReleased(player, button);
        }

        #endregion

        public static Vector2 MouseDelta() {
            return new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        }

        #region Game Controller - Axis

        public static Vector2 LeftStickValue() {
            return UnityInputExtensions.GetLeftStick();
        }

        public static Vector2 LeftStickValue(int player) {
            return UnityInputExtensions.GetLeftStick(player);
        }

        public static Vector2 RightStickValue() {
            return UnityInputExtensions.GetRightStick();
        }

        public static Vector2 RightStickValue(int player) {
            return UnityInputExtensions.GetRightStick(player);
        }

        public static float LeftTriggerValue() {
            return UnityInputExtensions.GetLeftTriggerValue();
        }

        public static float RightTriggerValue() {
            return UnityInputExtensions.GetRightTriggerValue();
        }

        public static float LeftTriggerValue(int player) {
            return UnityInputExtensions.GetLeftTriggerValue(player);
        }

        public static float RightTriggerValue(int player) {
            return UnityInputExtensions.GetRightTriggerValue(player);
        }

        #endregion

        #region Debugging

        /// <summary>
        /// Produces debug text such as l[0.00, -1.00] r[0.00, 0.00] A, built from the combined
        /// sticks of all pads and every ButtonCode that any pad holds.
        /// </summary>
        public string PlayerInputState() {
            var builder = new StringBuilder();
            //print sticks
            Vector2 l = LeftStickValue();
            Vector2 r = RightStickValue();
            builder.AppendFormat("l[{0:0.00}, {1:0.00}] r[{2:0.00}, {3:0.00}] ", l.x, l.y, r.x, r.y);
            //print buttons down
            foreach (ButtonCode button in Enum.GetValues(typeof (ButtonCode)))
                if (ButtonDown(button))
                    builder.AppendFormat("{0} ", Enum.GetName(typeof (ButtonCode), button));
            return builder.ToString();
        }

        public string PlayerInputState(int player) {
            var builder = new StringBuilder();
            //print sticks
            Vector2 l = LeftStickValue(player);
            Vector2 r = RightStickValue(player);
            builder.AppendFormat("l[{0:0.00}, {1:0.00}] r[{2:0.00}, {3:0.00}] ", l.x, l.y, r.x, r.y);
            //print buttons down
            foreach (ButtonCode button in Enum.GetValues(typeof (ButtonCode)))
                if (ButtonDown(player, button))
                    builder.AppendFormat("{0} ", Enum.GetName(typeof (ButtonCode), button));
            return builder.ToString();
        }

        #endregion
    }
}
