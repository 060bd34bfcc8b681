using InputSystem;
using UnityEngine;
using Xunit;

/// <summary>
/// Actions and raw pad input, read through the stand-in's Input as the host sets it.
/// </summary>
public class InputTests : World {
	private const KeyCode Pad1A = KeyCode.Joystick1Button0;
	/// <summary>
	/// Unity numbers 20 buttons per joystick, so adding 20 gives the second pad's A.
	/// </summary>
	private const KeyCode Pad2A = KeyCode.Joystick1Button0 + 20;

	[Fact]
	public void ActionsReadTheirKeysAndSticks() {
		StartMain();
		Input.SetKey(KeyCode.D, true);
		// D gives MoveRight a full value of 1.
		Assert.Equal(1, InputActions.ActionValue(InputAction.MoveRight));
		Assert.True(InputActions.ActionButtonDown(InputAction.MoveRight, InputData.InputType.Keyboard));
		Assert.Contains("MoveRight: True\n", InputActions.Instance.AllActionStates());
		Input.SetKey(KeyCode.D, false);
		Input.SetAxis("j1x", 0.6f);
		// The stick's 0.6 passes through as the gamepad value, while MoveLeft stays 0.
		Assert.Equal(0.6f, InputActions.ActionValue(InputAction.MoveRight, InputData.InputType.Gamepad));
		Assert.Contains("MoveLeft: 0\n", InputActions.Instance.AllActionValues());
		// Rebinding Jump to MouseUp makes it read the "Mouse Y" axis.
		InputActions.Instance.ActionMap.GetInputData(InputAction.Jump).Axes = new[] { Axis.MouseUp };
		Input.SetAxis("Mouse Y", 0.5f);
		Assert.Equal(0.5f, InputActions.ActionValue(InputAction.Jump));
	}

	[Fact]
	public void StickCountsOnlyPastTheBindingsScaledDeadZone() {
		StartMain();
		InputActions.Instance.ActionMap.GetInputData(InputAction.MoveRight).SetDeadzone(0.5f);
		Input.SetAxis("j1x", 0.3f);
		// With a dead zone set to 0.5, 0.3 still counts as nothing, yet 0.4 comes through whole,
		// so the threshold lies between the two.
		Assert.Equal(0, InputActions.ActionValue(InputAction.MoveRight));
		Assert.False(InputActions.ActionButtonDown(InputAction.MoveRight));
		Input.SetAxis("j1x", 0.4f);
		Assert.Equal(0.4f, InputActions.ActionValue(InputAction.MoveRight));
		Assert.True(InputActions.ActionButtonPressed(InputAction.MoveRight));
		// The same call with false as its second argument gives false.
		Assert.False(InputActions.ActionButtonPressed(InputAction.MoveRight, false));
	}

	[Fact]
	public void ActionButtonEdgesForKeysAndThePadsTrigger() {
		StartMain();
		Input.SetKey(KeyCode.Space, true);
		Assert.True(InputActions.ActionButtonPressed(InputAction.Jump, InputData.InputType.Keyboard));
		Engine.Step(Program.Frame);
		// A step later the key is down but no longer pressed; releasing it reports released on the
		// same frame.
		Assert.False(InputActions.ActionButtonPressed(InputAction.Jump));
		Assert.True(InputActions.ActionButtonDown(InputAction.Jump));
		Input.SetKey(KeyCode.Space, false);
		Assert.True(InputActions.ActionButtonReleased(InputAction.Jump, InputData.InputType.Keyboard));

		Input.SetAxis("j110", 1);
		Engine.Step(Program.Frame);
		// The trigger axis shows as a Fire press only after a step.
		Assert.True(InputActions.ActionButtonPressed(InputAction.Fire, InputData.InputType.Gamepad));
		Input.SetAxis("j110", 0);
		Engine.Step(Program.Frame);
		Assert.True(InputActions.ActionButtonReleased(InputAction.Fire));

		Assert.False(InputActions.ActionButtonReleased(InputAction.MoveRight));
		Input.SetAxis("j1x", 1);
		Engine.Step(Program.Frame);
		Input.SetAxis("j1x", 0);
		Engine.Step(Program.Frame);
		// The stick going back to 0 counts as a release for one frame only.
		Assert.True(InputActions.ActionButtonReleased(InputAction.MoveRight));
		Engine.Step(Program.Frame);
		Assert.False(InputActions.ActionButtonReleased(InputAction.MoveRight));
	}

	[Fact]
	public void PadButtonIsPressedThenReleasedForItsPadAndForAnyPad() {
		InputManager.Instance.Initialize();
		Input.SetKey(Pad1A, true);
		Assert.True(InputManager.ButtonPressed(0, ButtonCode.A));
		// The pad-specific query and the any-pad query both see the press.
		Assert.True(InputManager.ButtonPressed(ButtonCode.A));
		Engine.Step(Program.Frame);
		Assert.False(InputManager.ButtonPressed(ButtonCode.A));
		Assert.True(InputManager.ButtonDown(ButtonCode.A));
		Input.SetKey(Pad1A, false);
		Assert.True(InputManager.ButtonReleased(0, ButtonCode.A));
		Assert.True(InputManager.ButtonReleased(ButtonCode.A));
		Assert.True(InputManager.ButtonUp(ButtonCode.A));
	}

	[Fact]
	public void AnotherPadHoldingTheButtonCancelsThePressAndTheRelease() {
		InputManager.Instance.Initialize();
		Input.SetKey(Pad2A, true);
		Engine.Step(Program.Frame);
		Input.SetKey(Pad1A, true);
		Assert.True(InputManager.ButtonPressed(0, ButtonCode.A));
		// Pad 2 already held A, so for any pad this is neither a press nor, below, a release,
		// though pad 0 sees both.
		Assert.False(InputManager.ButtonPressed(ButtonCode.A));
		Engine.Step(Program.Frame);
		Input.SetKey(Pad1A, false);
		Assert.True(InputManager.ButtonReleased(0, ButtonCode.A));
		Assert.False(InputManager.ButtonReleased(ButtonCode.A));
	}

	[Fact]
	public void DpadAndTriggerEdgesComeFromTheBufferedStates() {
		InputManager.Instance.Initialize();
		Input.SetJoystickNames("Pad");
		Input.SetAxis("j16", 1);
		Input.SetAxis("j110", 1);
		Engine.Step(Program.Frame);
		Assert.True(InputManager.ButtonPressed(ButtonCode.DPadRight));
		// With an axis at 1 the d-pad and right trigger show as pressed after one step, only on
		// that frame, and the left trigger does not.
		Assert.True(InputManager.ButtonPressed(0, ButtonCode.TriggerRight));
		Assert.False(InputManager.ButtonPressed(0, ButtonCode.TriggerLeft));
		Engine.Step(Program.Frame);
		Assert.False(InputManager.ButtonPressed(ButtonCode.DPadRight));
		Assert.False(InputManager.ButtonPressed(ButtonCode.TriggerRight));
		Assert.True(InputManager.ButtonDown(ButtonCode.TriggerRight));
		Input.SetAxis("j16", 0);
		Input.SetAxis("j110", 0);
		Engine.Step(Program.Frame);
		Assert.True(InputManager.ButtonReleased(ButtonCode.DPadRight));
		Assert.True(InputManager.ButtonReleased(ButtonCode.TriggerRight));

		Input.SetJoystickNames("Controller (Xbox One For Windows)");
		Input.SetAxis("j17", -1);
		// With this joystick name, j17 at -1 reads as the left d-pad at once, with no step.
		Assert.True(InputManager.ButtonDown(0, ButtonCode.DpadLeft));
	}

	[Fact]
	public void SticksAndTriggersHaveADeadZone() {
		InputManager.Instance.Initialize();
		Input.SetAxis("j1x", 0.1f);
		Input.SetAxis("j1y", 0.1f);
		Input.SetAxis("j29", 0.1f);
		Assert.Equal(Vector2.zero, InputManager.LeftStickValue());
		// 0.1 is inside the dead zone for both sticks and the left trigger.
		Assert.Equal(0, InputManager.LeftTriggerValue());
		Input.SetAxis("j2x", 0.12f);
		Input.SetAxis("j2y", 0.12f);
		Input.SetAxis("j24", -0.5f);
		// The second pad's 0.12 counts, so the threshold lies between 0.1 and 0.12. Index 1 reads
		// the second pad.
		Assert.Equal(new Vector2(0.12f, 0.12f), InputManager.LeftStickValue());
		Assert.Equal(new Vector2(-0.5f, 0), InputManager.RightStickValue(1));
	}

	[Fact]
	public void KeyPressedAndPlayerInputStateReportWhatIsDown() {
		InputManager.Instance.Initialize();
		// Nothing held gives null.
		Assert.Null(InputManager.GetKeyPressed());
		Input.SetKey(KeyCode.X, true);
		Assert.Equal(KeyCode.X, InputManager.GetKeyPressed());
		Input.SetKey(Pad1A, true);
		Input.SetKey(KeyCode.Joystick8Button0, true);
		Input.SetAxis("j1x", 0.5f);
		Assert.Equal("l[0.50, 0.00] r[0.00, 0.00] A ", InputManager.Instance.PlayerInputState(0));
		// Joystick8's button does not appear, either for player 0 or with no index given.
		Assert.Equal("l[0.50, 0.00] r[0.00, 0.00] A ", InputManager.Instance.PlayerInputState());
	}
}
