/*
 * Checks the Singleton base and the extension helpers on objects built by hand, with no scene
 * loaded unless a test loads TitleScene itself. Tests cover singleton lookup, creation and
 * survival across loads and quitting, Instantiate and its logging, lookups by name, navigation and
 * dropdown helpers, and the LAB and distance colour maths.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Singleton, the Unity helpers and the colour helpers.
/// </summary>
public class HelperTests : World {
	[Fact]
	public void SingletonFindsTheSceneInstanceElseMakesALastingOne() {
		BulletManager inScene = new GameObject("BulletManager").AddComponent<BulletManager>();
		// An instance already in the scene is the one Instance returns.
		Assert.Same(inScene, BulletManager.Instance);
		// With none in the scene, Instance creates one, named with the "(singleton)" prefix.
		AudioManager made = AudioManager.Instance;
		Assert.Equal("(singleton) AudioManager", made.name);
		Engine.Load("TitleScene");
		// Loading a scene destroys the found instance, but the created one carries over.
		Assert.True(inScene == null);
		Assert.Same(made, AudioManager.Instance);
	}

	/// <summary>
	/// Level is used by no other test, as the quitting flag stays set.
	/// </summary>
	[Fact]
	public void SingletonMarkedIndestructibleOutlivesALoadAndIsNullWhileQuitting() {
		var root = new GameObject("Root");
		Level level = new GameObject("Level").AddComponent<Level>();
		level.transform.parent = root.transform;
		level.MarkIndestructible();
		Engine.Load("TitleScene");
		// MarkIndestructible keeps the whole root alive, not just the Level object.
		Assert.False(root == null);
		Assert.Same(level, Level.Instance);
		Engine.Quit();
		Assert.Null(Level.Instance);
	}

	[Fact]
	public void InstantiateGivesTheClonesComponentAndLogsWhatIsMissing() {
		Blood caller = new GameObject("Caller").AddComponent<Blood>();
		GameObject prefab = Engine.MakePrefab(new GameObject("Prop"));
		SwapBloodyVersion original = prefab.AddComponent<SwapBloodyVersion>();
		original.Renderer = prefab.AddComponent<SpriteRenderer>();
		// The clone's Renderer points at the clone's own SpriteRenderer, not the prefab's.
		SwapBloodyVersion clone = caller.Instantiate<SwapBloodyVersion>(prefab);
		Assert.NotSame(original, clone);
		Assert.Same(clone.GetComponent<SpriteRenderer>(), clone.Renderer);

		var log = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured so the two logged messages can be checked, then restored.
		Console.SetOut(log);
		// A prefab without the asked component and a null prefab both give null and each log a
		// message.
		Assert.Null(caller.Instantiate<Blood>(prefab));
		Assert.Null(caller.Instantiate<Blood>(null));
		Console.SetOut(console);
		Assert.Contains("\"Prop(Clone)\" does not include a \"Blood\" component", log.ToString());
		Assert.Contains("\"prefab\" is null", log.ToString());

		SpriteRenderer child = caller.InstantiateAsChild<SpriteRenderer>(prefab);
		Assert.Same(caller.transform, child.transform.parent);
		caller.transform.ClearTransform();
		// Children are gone only after a frame step, so the count is read after stepping.
		Engine.Step(Program.Frame);
		Assert.Equal(0, caller.transform.childCount);
	}

	[Fact]
	public void PathsParentsAndButtonListenersAreFoundByName() {
		var canvas = new GameObject("Canvas");
		var panel = new GameObject("Panel");
		var ok = new GameObject("Ok");
		panel.transform.parent = canvas.transform;
		ok.transform.parent = panel.transform;
		Button button = ok.AddComponent<Button>();
		Assert.Same(button, UnityEngineExtensions.GetComponentThroughPath<Button>("Canvas", "Panel", "Ok"));
		// A missing name anywhere along the path gives null, as does an unknown root.
		Assert.Null(UnityEngineExtensions.GetComponentThroughPath<Button>("Canvas", "Missing", "Ok"));
		Assert.Null(UnityEngineExtensions.GetComponentThroughPath<Button>("Nowhere"));
		Assert.Same(canvas.transform, button.GetParent<Transform>("Canvas"));
		// GetParent counts the object itself, so a match on its own name returns its transform.
		Assert.Same(ok.transform, ok.GetParent<Transform>("Ok"));
		Assert.Null(ok.transform.GetParent<Transform>("Other"));
		Assert.True(button.HasParentNamed("Panel"));
		// Panel is below Canvas, not above it, so Canvas has no parent of that name.
		Assert.False(canvas.HasParentNamed("Panel"));

		int clicks = 0;
		// The listener is attached to the button found by the name path, and one Invoke calls it
		// once.
		UnityEngineExtensions.ApplyListenerToButton(() => clicks++, "Canvas", "Panel", "Ok");
		button.onClick.Invoke();
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void NavigationDropdownAndGetOrAddComponent() {
		Selectable[] s = new Selectable[5];
		for (int i = 0; i < s.Length; i++)
			s[i] = new GameObject("Selectable" + i).AddComponent<Button>();
		s[0].AddLeftNavigationEvent(s[1]);
		s[0].AddRightNavigationEvent(s[2]);
		s[0].AddUpNavigationEvent(s[3]);
		s[0].AddDownNavigationEvent(s[4]);
		Navigation navigation = s[0].navigation;
		// Setting any direction by hand switches the mode to Explicit.
		Assert.Equal(Navigation.Mode.Explicit, navigation.mode);
		Assert.Equal(new[] { s[1], s[2], s[3], s[4] }, new[] { navigation.selectOnLeft, navigation.selectOnRight, navigation.selectOnUp, navigation.selectOnDown });

		Dropdown dropdown = new GameObject("Dropdown").AddComponent<Dropdown>();
		Assert.False(dropdown.IsShowing());
		new GameObject("Dropdown List").transform.parent = dropdown.transform;
		// IsShowing turns true as soon as a child named "Dropdown List" exists.
		Assert.True(dropdown.IsShowing());

		SpriteRenderer added = s[0].GetOrAddComponent<SpriteRenderer>();
		// The second call returns the component added by the first, and a component already
		// present is returned as it is.
		Assert.Same(added, s[0].GetOrAddComponent<SpriteRenderer>());
		Assert.Same(s[0], s[0].GetOrAddComponent<Button>());
	}

	[Fact]
	public void LabLightnessRunsFromBlackToWhite() {
		var black = new Color(0, 0, 0, 1);
		var white = new Color(1, 1, 1, 1);
		Vector3 whiteLab = UnityEngineExtensions.RGBtoLAB(white);
		Assert.Equal(100, whiteLab.x, 1);
		Assert.Equal(0, whiteLab.y, 0.1);
		Assert.Equal(0, whiteLab.z, 0.1);
		Assert.Equal(0, UnityEngineExtensions.RGBtoLAB(black).x, 3);
		var red = UnityEngineExtensions.RGBtoLAB(new Color(1, 0, 0, 1));
		// These are the usual CIELAB values for pure sRGB red, checked within 0.2.
		Assert.Equal(53.2, red.x, 0.2);
		Assert.Equal(80.1, red.y, 0.2);
		Assert.Equal(67.2, red.z, 0.2);
		// Black and white differ only in lightness, 0 against 100, so their distance is 100.
		Assert.Equal(100, black.ColorDistance94(white), 0.1);
		// The channels differ by 0.5, 0.5 and 0, and the expected distance is 0.5.
		Assert.Equal(0.5f, new Color(1, 0.5f, 0, 1).ColorDistanceRGB(new Color(0.5f, 0, 0, 1)), 4);
	}
}
