using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Stands where the Unity player stands: starts the splash scene, loads each scene the game asks
/// for, and runs frames of 1/60 s for the commands read from standard input.
/// </summary>
public static class Program {
	public const float Frame = 1f / 60f;

	private static readonly Dictionary<string, int> PadButtons = new Dictionary<string, int> {
		{ "A", 0 }, { "B", 1 }, { "X", 2 }, { "Y", 3 }, { "Select", 6 }, { "Start", 7 }
	};

	public static void Main() {
		Start(Path.Combine(AppContext.BaseDirectory, "Data"));
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			if (line.Trim().Length > 0)
				Console.WriteLine(Command(line) ? Status() : "unknown command: " + line.Trim());
		}
		Engine.Quit();
	}

	/// <summary>
	/// Empties the world, keeps the settings files in dataPath and loads the splash scene.
	/// </summary>
	public static void Start(string dataPath) {
		Engine.Reset();
		Directory.CreateDirectory(dataPath);
		Application.dataPath = dataPath;
		Engine.SceneBuilder = Scenes.Build;
		Engine.Load("Splash");
	}

	public static void Wait(float seconds) {
		for (int i = 0; i < Math.Round(seconds / Frame); i++)
			Engine.Step(Frame);
	}

	/// <summary>
	/// Runs one command; false when it is not known.
	/// </summary>
	public static bool Command(string line) {
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
		KeyCode key;
		switch (words[0]) {
			case "wait" when numbers.Length == 1 && numbers[0] >= 0:
				Wait(numbers[0]);
				return true;
			case "key" when words.Length == 2 && Enum.TryParse(words[1], true, out key):
				Hold(key, Frame);
				return true;
			case "hold" when words.Length == 3 && Enum.TryParse(words[1], true, out key) && numbers[1] >= 0:
				Hold(key, numbers[1]);
				return true;
			case "pad" when words.Length == 2 && PadButtons.ContainsKey(words[1]):
				Hold(KeyCode.Joystick1Button0 + PadButtons[words[1]], Frame);
				return true;
			case "stick" when numbers.Length == 3 && !numbers.Any(float.IsNaN):
				Input.SetAxis("j1x", numbers[0]);
				Input.SetAxis("j1y", numbers[1]);
				Wait(numbers[2]);
				Input.SetAxis("j1x", 0);
				Input.SetAxis("j1y", 0);
				return true;
			case "click" when words.Length == 2 && GameObject.Find(words[1]) != null:
				GameObject.Find(words[1]).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
				Engine.Step(Frame);
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Holds the key down for the given time, then lets it go for a frame.
	/// </summary>
	private static void Hold(KeyCode key, float seconds) {
		Input.SetKey(key, true);
		Wait(seconds);
		Input.SetKey(key, false);
		Engine.Step(Frame);
	}

	/// <summary>
	/// Scene and time, then what the main scene shows: the player, the duel, the time scale, the
	/// enemies, the sounds played since the last line and the game-over panel.
	/// </summary>
	public static string Status() {
		string status = string.Format(CultureInfo.InvariantCulture, "{0} t={1:0.00}", Application.loadedLevelName, Time.timeSinceLevelLoad);
		var players = (PlayerManager)UnityEngine.Object.FindObjectOfType(typeof(PlayerManager));
		if (players == null || players.Player == null) {
			GameObject mask = GameObject.Find("FadeMask");
			return mask == null ? status : string.Format(CultureInfo.InvariantCulture, "{0} fade={1:0.00}", status, mask.GetComponent<CanvasGroup>().alpha);
		}
		int hats = new[] { players.Hat1, players.Hat2, players.Hat3, players.Hat4 }.Count(h => h.sprite == players.HatSprite);
		var enemies = UnityEngine.Object.FindObjectsOfType(typeof(Enemy)).Cast<Enemy>();
		AudioSource effects = AudioManager.Instance.Effects;
		string sounds = string.Join(",", effects.played.Select(s => s.clip.name));
		effects.played.Clear();
		return string.Format(CultureInfo.InvariantCulture,
			"{0} | x={1:0.00} \"{2}\" | health={3} hats={4} | duel={5} [{6}] timer={7:0.00} | timescale={8:0.00} | enemies={9} | sounds={10} | gameover={11}",
			status, players.Player.transform.position.x, players.DistanceText.text, players.Player.CurrentHealth, hats,
			players.HideQTE.alpha > 0 ? "on" : "off", string.Join(" ", Slots(players).Select(s => s.sprite == null ? "-" : s.sprite.name)), players.TimerUI.value,
			Time.timeScale, string.Join(",", enemies.Select(e => e.CurrentHealth)), sounds.Length > 0 ? sounds : "none",
			HideUI.Instance.GameOver.alpha > 0 ? "shown" : "hidden");
	}

	/// <summary>
	/// The eight glyph slots of the duel, in order.
	/// </summary>
	public static UnityEngine.UI.Image[] Slots(PlayerManager players) {
		return new[] { players.Button1, players.Button2, players.Button3, players.Button4, players.Button5, players.Button6, players.Button7, players.Button8 };
	}
}
