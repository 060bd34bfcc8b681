using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System;
using InputSystem;

/// <summary>
/// Root element "KeyBindings"; each InputData is written as an "Action" element inside "ActionMap".
/// </summary>
[XmlRoot("KeyBindings")]
public class UserActionMap : Settings {
	public float MinimumCircularDeadzone;
	[XmlArray("ActionMap"), XmlArrayItem("Action")]
	public InputData[] Actions;

	/// <summary>
	/// Rebuilt from Actions by GenerateMappedActions and never written to the file; indexed by the
	/// integer value of InputAction.
	/// </summary>
	[XmlIgnore]
	public List<InputData>[] MappedActions;

	public UserActionMap () { }
	public UserActionMap (InputData[] data) {
		Actions = data;
	}
	public override string FileName { get { return "KeyBindings.xml"; } }

	public void Save () {
		Save<UserActionMap>();
	}

	public static UserActionMap Load () {
		// Load never returns null, because missing or unreadable files fall back to defaults, so
		// the calls below can rely on map.
		UserActionMap map = Load<UserActionMap>(new UserActionMap().FileName);
		map.GenerateMappedActions();
		Singleton<InputManager>.Instance.Deadzone = map.MinimumCircularDeadzone;
		return map;
	}

	/// <summary>
	/// Gets the merged input data bound to the given action for all input types
	/// </summary>
	public InputData GetInputData(InputAction action) {
		return GetInputData(action, InputData.InputType.Both);
	}

	/// <summary>
	/// Finds expressions bound to the given action and merges them into a single input data object, which it returns.<para/>
	/// If the provided input type doesn't match the flags on the expression, it will ignore it.
	/// </summary>
	public InputData GetInputData(InputAction action, InputData.InputType type) {
		// A single binding whose type overlaps the request is returned as is rather than copied,
		// so changes to the result change the stored binding.
		if(MappedActions[(int)action].Count == 1 && (MappedActions[(int)action][0].Type & type) != 0)
			return MappedActions[(int)action][0];

		// Otherwise every matching binding is merged into a fresh object; with no matches this
		// holds empty key, button and axis arrays.
		InputData input = new InputData(action);
		input.SetType(type);
		foreach(InputData data in MappedActions[(int)action])
			if((data.Type & type) != 0) {
				input.Add(data.Keys);
				input.Add(data.Buttons);
				input.Add(data.Axes);
			}
		return input;
	}

	/// <summary>
	/// Draws the data from Actions into an easier to read format that can be referenced
	/// <para>by enum value.</para>
	/// </summary>
	public void GenerateMappedActions () {
		InputAction[] actions = (InputAction[])Enum.GetValues(typeof(InputAction));
		// Indexing by position assumes the InputAction values run 0, 1, 2… with no gaps, as they
		// do now.
		MappedActions = new List<InputData>[actions.Length];
		for(int i = 0; i < actions.Length; i++) {
			MappedActions[i] = new List<InputData>();
			foreach(InputData data in Actions)
				if(data.Action == actions[i])
					MappedActions[i].Add(data);
		}
	}

	public override void Default () {
		MinimumCircularDeadzone = Singleton<InputManager>.Instance.Deadzone;
		List<InputData> data = new List<InputData>();
		
		// Actions without a case here get no default binding, and Update will then never add one.
		foreach(InputAction action in Enum.GetValues(typeof(InputAction))) {
			switch(action) {
				case InputAction.MoveLeft:
					data.Add(
						new InputData(
							InputAction.MoveLeft, KeyCode.A, null, Axis.LeftStickLeft
						)
					);
					break;
				case InputAction.MoveRight:
					data.Add(
						new InputData(
							InputAction.MoveRight, KeyCode.D, null, Axis.LeftStickRight
						)
					);
					break;
				case InputAction.Jump:
					data.Add(
						new InputData(
							InputAction.Jump, KeyCode.Space, ButtonCode.A
						)
					);
					break;
				case InputAction.Fire:
					data.Add(
						new InputData(
							InputAction.Fire, KeyCode.Mouse0, ButtonCode.TriggerRight
						)
					);
					break;
			}
		}
		Actions = data.ToArray();
	}

	protected override void Update () {
		UserActionMap defaultMap = DefaultSettings<UserActionMap>();
		if(MinimumCircularDeadzone == 0)
			MinimumCircularDeadzone = defaultMap.MinimumCircularDeadzone;
		List<InputData> newData = new List<InputData>();
		foreach(InputData data in defaultMap.Actions) {
			bool added = false;
			foreach(InputData oldData in Actions) {
				// An existing binding is kept only when it covers every flag of the default type;
				// a binding of the same action missing a flag is replaced by the default.
				// Duplicates of one action each add an entry.
				if(data.Action == oldData.Action && oldData.HasFlag(data.Type)) {
					added = true;
					newData.Add(oldData);
				} else if(data.Action == oldData.Action && !oldData.HasFlag(data.Type)) {
					added = true;
					newData.Add(data);
				}
			}
			// Actions newly added to the defaults are filled in, while saved actions absent from
			// the defaults are dropped.
			if(!added) {
				// no matching action found, fill missing default action
				newData.Add(data);
			}
		}
		// Stamping the current version stops the next load from upgrading again once the file is
		// saved.
		Version = Singleton<GameManager>.Instance.ClientVersion;
		Actions = newData.ToArray();
		GenerateMappedActions();
	}
}
