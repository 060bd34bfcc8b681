/*
 * Sorts Axis values by device. The four mouse axes count as keyboard input and every other axis
 * counts as joystick input. IsType uses that split to filter axes by InputType.
 */
namespace InputSystem {
    public static class InputExtensions {
        public static bool IsKeyboard(this Axis axis) {
            switch (axis) {
                case Axis.MouseLeft:
                case Axis.MouseUp:
                case Axis.MouseDown:
                case Axis.MouseRight:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsJoystick(this Axis axis) {
            switch (axis) {
                case Axis.MouseLeft:
                case Axis.MouseUp:
                case Axis.MouseDown:
                case Axis.MouseRight:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Gamepad and Keyboard filter by device, while any other type, such as Both, accepts every
        /// axis.
        /// </summary>
        public static bool IsType(this Axis axis, InputData.InputType type) {
            switch (type) {
                case InputData.InputType.Gamepad:
                    return IsJoystick(axis);
                case InputData.InputType.Keyboard:
                    return IsKeyboard(axis);
                default:
                    return true;
            }
        }

        /// <summary>
        /// True when every bit set in type1 is also set in type2.
        /// </summary>
        public static bool HasFlag(this InputData.InputType type1, InputData.InputType type2) {
            return (type1 & type2) == type1;
        }
    }
}
