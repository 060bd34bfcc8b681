/*
 * Saves and loads the settings file and the key-binding file in each test's temporary data folder,
 * which starts empty, so the first Load gives defaults. Tests change values, call Save, and Load
 * again to check what survives, including when the stored version differs from
 * GameManager.Instance.ClientVersion.
 */
using System.IO;
using System.Linq;
using InputSystem;
using UnityEngine;
using Xunit;

/// <summary>
/// The two settings files, in the test's data folder.
/// </summary>
public class SettingsTests : World {
	[Fact]
	public void GameSettingsStartAsDefaultsAndLoadWhatWasSaved() {
		// The folder starts empty, so this Load gives the defaults.
		GameSettings settings = GameSettings.Load();
		Assert.Equal(0.75f, settings.MusicVolume);
		Assert.Equal(1024, settings.ResolutionWidth);
		settings.MusicVolume = 0.2f;
		settings.ResolutionWidth = 640;
		settings.Fullscreen = true;
		settings.Save();
		GameSettings loaded = GameSettings.Load();
		Assert.Equal(0.2f, loaded.MusicVolume);
		Assert.Equal(640, loaded.ResolutionWidth);
		Assert.True(loaded.Fullscreen);
	}

	[Fact]
	public void GameSettingsOfAnotherVersionAreUpgradedAndAnUnreadableFileGivesDefaults() {
		GameSettings settings = GameSettings.Load();
		settings.Version = GameManager.Instance.ClientVersion + 1;
		settings.MusicVolume = 0.2f;
		settings.SfxVolume = 0;
		settings.Save();
		// After a version change MusicVolume keeps 0.2, but SfxVolume returns to 0.75 rather than
		// keeping 0.
		GameSettings upgraded = GameSettings.Load();
		Assert.Equal(0.2f, upgraded.MusicVolume);
		Assert.Equal(0.75f, upgraded.SfxVolume);

		// A truncated file loads as defaults instead of failing.
		File.WriteAllText(Path.Combine(Data, "Settings.xml"), "<Settings><MusicVolume>loud");
		Assert.Equal(0.75f, GameSettings.Load().MusicVolume);
	}

	[Fact]
	public void ActionMapDefaultsBindTheFourActionsAndAreSaved() {
		UserActionMap map = UserActionMap.Load();
		Assert.Equal(KeyCode.A, map.GetInputData(InputAction.MoveLeft).Keys.Single());
		Assert.Equal(Axis.LeftStickRight, map.GetInputData(InputAction.MoveRight).Axes.Single());
		Assert.Equal(ButtonCode.TriggerRight, map.GetInputData(InputAction.Fire).Buttons.Single());
		Assert.Equal(ButtonCode.A, map.GetInputData(InputAction.Jump).Buttons.Single());
		map.Save();
		// All four actions come back after a save and load.
		Assert.Equal(4, UserActionMap.Load().Actions.Length);
	}

	[Fact]
	public void ActionMapOfAnotherVersionKeepsCoveringBindingsAndFillsTheRest() {
		var map = new UserActionMap(new[] {
			new InputData(InputAction.MoveRight, KeyCode.X).SetType(InputData.InputType.Keyboard),
			new InputData(InputAction.Jump, KeyCode.B),
			new InputData(InputAction.MoveLeft, KeyCode.Y)
		});
		map.Version = GameManager.Instance.ClientVersion + 1;
		map.Save();
		UserActionMap loaded = UserActionMap.Load();
		// After the version change, MoveRight's keyboard binding X is replaced by the default D,
		// while Jump keeps B and MoveLeft keeps Y.
		Assert.Equal(KeyCode.D, loaded.GetInputData(InputAction.MoveRight).Keys.Single());
		Assert.Equal(KeyCode.B, loaded.GetInputData(InputAction.Jump).Keys.Single());
		Assert.Equal(KeyCode.Y, loaded.GetInputData(InputAction.MoveLeft).Keys.Single());
		// Fire, absent from the saved map, is filled with its default, and the version is set to
		// the client's.
		Assert.Equal(ButtonCode.TriggerRight, loaded.GetInputData(InputAction.Fire).Buttons.Single());
		Assert.Equal(GameManager.Instance.ClientVersion, loaded.Version);
	}

	[Fact]
	public void InputDataOfOneDeviceTypeMergesItsBindings() {
		var map = new UserActionMap(new[] {
			new InputData(InputAction.MoveLeft, KeyCode.A).SetType(InputData.InputType.Keyboard),
			new InputData(InputAction.MoveLeft, Axis.LeftStickLeft).SetType(InputData.InputType.Gamepad),
			new InputData(InputAction.MoveLeft, KeyCode.X).SetType(InputData.InputType.Keyboard)
		});
		map.GenerateMappedActions();
		InputData keyboard = map.GetInputData(InputAction.MoveLeft, InputData.InputType.Keyboard);
		// The two keyboard entries merge into one binding with keys A and X and no axes; the
		// gamepad entry stays separate.
		Assert.Equal(new[] { KeyCode.A, KeyCode.X }, keyboard.Keys);
		Assert.Empty(keyboard.Axes);
		Assert.Equal(Axis.LeftStickLeft, map.GetInputData(InputAction.MoveLeft, InputData.InputType.Gamepad).Axes.Single());
		// Asked without a type, MoveLeft gives all three bindings: two keys and one axis.
		Assert.Equal(3, map.GetInputData(InputAction.MoveLeft).Keys.Length + map.GetInputData(InputAction.MoveLeft).Axes.Length);
		// An action with no bindings gives empty arrays, not null.
		Assert.Empty(map.GetInputData(InputAction.Jump).Keys);
	}
}
