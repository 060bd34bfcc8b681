/*
 * Describes one input binding: an InputAction plus the keys, gamepad buttons and axes that trigger
 * it, a device flags type and a deadzone, laid out by its XML attributes for saving. Every
 * constructor except the parameterless one funnels into one of the two four-argument constructors.
 * Those turn missing inputs into empty arrays, set Type to Both and copy the deadzone from the
 * InputManager singleton, so that singleton must exist before bindings are built in code. Add,
 * SetType and SetDeadzone return the same instance for chaining.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace InputSystem {
        public class InputData {
            
            [XmlAttribute("Name")]
            public InputAction Action;
            [XmlElement(ElementName = "InputType")]
            public InputType Type;
            public float Deadzone;
            [XmlArray("Keymap"), XmlArrayItem("Key")]
            public KeyCode[] Keys;
            [XmlArray("ButtonMap"), XmlArrayItem("Button")]
            public ButtonCode[] Buttons;
            [XmlArray("AxisMap"), XmlArrayItem("Axis")]
            public Axis[] Axes;

            /// <summary>
            /// XmlSerializer needs this parameterless constructor; it leaves the arrays null and
            /// Type 0 unless the XML supplies them.
            /// </summary>
            public InputData () { }
            public InputData (InputAction action) :
                this(action, null, null) { }
            public InputData (InputAction action, KeyCode key) :
                this(action, key, null, null) { }
            public InputData (InputAction action, ButtonCode button) :
                this(action, null, button, null) { }
            public InputData (InputAction action, Axis axis) :
                this(action, null, null, axis) { }
            public InputData (InputAction action, KeyCode? key, ButtonCode? button) :
                this(action, key, button, null) { }
            public InputData (InputAction action, params KeyCode[] keys) :
                this(action, keys, null, null) { }
            public InputData (InputAction action, params ButtonCode[] buttons) :
                this(action, null, buttons, null) { }
            public InputData (InputAction action, params Axis[] axes) :
                this(action, null, null, axes) { }
            /// <summary>
            /// Each input with a value becomes a one-element array and each missing one an empty
            /// array, so callers can read Length without null checks.
            /// </summary>
            public InputData (InputAction action, KeyCode? key, ButtonCode? button, Axis? axis) {
                Action = action;
                if(key.HasValue)
                    Keys = new KeyCode[] { key.Value };
                else
                    Keys = new KeyCode[0];
                if(button.HasValue)
                    Buttons = new ButtonCode[] { button.Value };
                else
                    Buttons = new ButtonCode[0];
                if(axis.HasValue)
                    Axes = new Axis[] { axis.Value };
                else
                    Axes = new Axis[0];
                Type = InputType.Both;
                // The float is copied at construction, so later changes to InputManager.Deadzone
                // do not reach existing bindings.
                Deadzone = Singleton<InputManager>.Instance.Deadzone;
            }
            /// <summary>
            /// Non-null arrays are kept by reference, not copied, and null becomes an empty array;
            /// Add replaces these arrays rather than writing into them.
            /// </summary>
            public InputData (InputAction action, KeyCode[] keys, ButtonCode[] buttons, Axis[] axes) {
                Action = action;
                if(keys != null)
                    Keys = keys;
                else
                    Keys = new KeyCode[0];
                if(buttons != null)
                    Buttons = buttons;
                else
                    Buttons = new ButtonCode[0];
                if(axes != null)
                    Axes = axes;
                else
                    Axes = new Axis[0];
                Type = InputType.Both;
                Deadzone = Singleton<InputManager>.Instance.Deadzone;
            }

            /// <summary>
            /// Adds the specified keys to this instance
            /// </summary>
            /// <param name="extraKeys">
            /// Keys to append to the end of the pool of keys
            /// </param>
            /// <returns>
            /// This instance
            /// </returns>
            public InputData Add (params KeyCode[] extraKeys) {
                // Old entries come first and the extras after them, in a new array, with
                // duplicates kept: Keys {A} plus Add(Space, D) gives {A, Space, D}.
                KeyCode[] mergedArray = new KeyCode[Keys.Length + extraKeys.Length];
                for(int i = 0; i < Keys.Length; i++)
                    mergedArray[i] = Keys[i];
                for(int i = 0; i < extraKeys.Length; i++)
                    mergedArray[Keys.Length + i] = extraKeys[i];
                Keys = mergedArray;
                return this;
            }
            /// <summary>
            /// Adds the specified buttons to this instance
            /// </summary>
            /// <param name="extraButtons">
            /// Buttons to append to the end of the pool of buttons
            /// </param>
            /// <returns>
            /// This instance
            /// </returns>
            public InputData Add (params ButtonCode[] extraButtons) {
                // Same merge as for keys; UserActionMap.GetInputData calls all three overloads to
                // union several bindings into one.
                ButtonCode[] mergedArray = new ButtonCode[Buttons.Length + extraButtons.Length];
                for(int i = 0; i < Buttons.Length; i++)
                    mergedArray[i] = Buttons[i];
                for(int i = 0; i < extraButtons.Length; i++)
                    mergedArray[Buttons.Length + i] = extraButtons[i];
                Buttons = mergedArray;
                return this;
            }
            /// <summary>
            /// Adds the specified axes to this instance
            /// </summary>
            /// <param name="extraAxes">
            /// Axes to append to the end of the pool of extra axes
            /// </param>
            /// <returns>
            /// This instance
            /// </returns>
            public InputData Add (params Axis[] extraAxes) {
                Axis[] mergedArray = new Axis[Axes.Length + extraAxes.Length];
                for(int i = 0; i < Axes.Length; i++)
                    mergedArray[i] = Axes[i];
                for(int i = 0; i < extraAxes.Length; i++)
                    mergedArray[Axes.Length + i] = extraAxes[i];
                Axes = mergedArray;
                return this;
            }

            public InputData SetType (InputType type) {
                Type = type;
                return this;
            }

            /// <summary>
            /// Queries the flags of this action 
            /// </summary>
            /// <param name="type">
            /// The flag to query
            /// </param>
            public bool HasFlag (InputType type) {
                // True only when every bit of type is set: Type Both (3) with Gamepad (1) gives 3
                // & 1 = 1, true; Type Keyboard (2) with Both gives 2 & 3 = 2, false. A query of 0
                // is always true.
                return (Type & type) == type;
            }

            public InputData SetDeadzone(float deadzone) {
                Deadzone = deadzone;
                return this;
            }

            /// <summary>
            /// Both is 3, so a binding can cover one device or the two; UserActionMap.GetInputData
            /// tests overlap with a bitwise AND instead of HasFlag.
            /// </summary>
            [Flags]
            public enum InputType {
                Gamepad = 1,
                Keyboard = 2,
                Both = Gamepad | Keyboard
            }

        }

        /// <summary>
        /// XmlSerializer writes enum members by name, so renaming one makes saved KeyBindings.xml
        /// files fail to load and Settings.Load fall back to the default bindings.
        /// </summary>
        public enum Axis {
            LeftStickLeft,
            LeftStickUp,
            LeftStickDown,
            LeftStickRight,
            RightStickLeft,
            RightStickUp,
            RightStickDown,
            RightStickRight,
            MouseLeft,
            MouseUp,
            MouseDown,
            MouseRight,
            LeftTrigger,
            RightTrigger
        }

        /// <summary>
        /// Saved by name under ButtonMap, so the same renaming rule applies.
        /// </summary>
        public enum ButtonCode {
            A,
            B,
            X,
            Y,
            Start,
            Select,
            Big,
            RightBumper,
            LeftBumper,
            LeftStick,
            RightStick,
            DPadUp,
            DPadDown,
            DpadLeft,
            DPadRight,
            TriggerLeft,
            TriggerRight
        }

        /// <summary>
        /// UserActionMap indexes its per-action lists by position in Enum.GetValues and looks them
        /// up by (int)action, so members must keep consecutive values from 0.
        /// </summary>
        public enum InputAction {
            MoveLeft,
            MoveRight,
            Fire,
            Jump
        }
}
