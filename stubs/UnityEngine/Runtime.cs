// Stand-in for the Unity engine, not Unity: time, input, the application, the log and the screen.
// The host sets what the player would read from the machine.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float timeSinceLevelLoad { get; internal set; }
	}

	/// <summary>
	/// Keys held this frame and last, axes by name and joystick names, all set by the host.
	/// </summary>
	public static class Input {
		private static HashSet<KeyCode> _held = new HashSet<KeyCode>();
		private static HashSet<KeyCode> _previous = new HashSet<KeyCode>();
		private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
		private static string[] _joystickNames = new string[0];

		public static bool GetKey(KeyCode key) {
			return _held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			return _held.Contains(key) && !_previous.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key) {
			return !_held.Contains(key) && _previous.Contains(key);
		}

		public static float GetAxis(string axisName) {
			float value;
			_axes.TryGetValue(axisName, out value);
			return value;
		}

		public static float GetAxisRaw(string axisName) {
			return GetAxis(axisName);
		}

		public static string[] GetJoystickNames() {
			return _joystickNames;
		}

		public static void SetKey(KeyCode key, bool down) {
			if (down)
				_held.Add(key);
			else
				_held.Remove(key);
		}

		public static void SetAxis(string axisName, float value) {
			_axes[axisName] = value;
		}

		public static void SetJoystickNames(params string[] names) {
			_joystickNames = names;
		}

		internal static void EndFrame() {
			_previous = new HashSet<KeyCode>(_held);
		}

		internal static void Clear() {
			_held.Clear();
			_previous.Clear();
			_axes.Clear();
			_joystickNames = new string[0];
		}
	}

	/// <summary>
	/// Joystick buttons are laid out as in Unity: JoystickButton0..19 for any pad, then blocks of
	/// 20 for each pad from Joystick1Button0.
	/// </summary>
	public enum KeyCode {
		None = 0,
		Space = 32,
		A = 97, B = 98, D = 100, X = 120, Y = 121,
		Mouse0 = 323,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
		JoystickButton19 = 349,
		Joystick1Button0 = 350,
		Joystick8Button0 = 490
	}

	public static class Application {
		/// <summary>
		/// The folder the host keeps the game's files in.
		/// </summary>
		public static string dataPath { get; set; } = ".";
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>
		/// The level is loaded at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name) {
			Engine.pendingLevel = name;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}
	}

	public static class Screen {
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static bool fullScreen { get; private set; }

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}
}
