using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code, as its scene file would hold it. Art is blank placeholder sprites
/// named after their fields.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Every call builds a fresh set of objects; an unknown name logs an error and builds nothing.
	/// </summary>
	public static void Build(string name) {
		Console.WriteLine("-- scene " + name + " loaded");
		switch (name) {
			case "Splash":
				TitleFade fade = Part<TitleFade>("TitleFade");
				fade.FadeMask = Part<CanvasGroup>("FadeMask");
				break;
			case "TitleScene":
				TitleScript title = Part<TitleScript>("TitleScript");
				title.FadeMask = Part<CanvasGroup>("FadeMask");
				title.FadeMask.alpha = 0;
				Part<Button>("StartButton").onClick.AddListener(title.StartGame);
				break;
			case "MainScene":
				MainScene();
				break;
			default:
				Debug.LogError("There is no scene named " + name);
				break;
		}
	}

	private static void MainScene() {
		Camera camera = Part<Camera>("Main Camera");
		// 4.18 is the player's starting x of 2.18 plus the 2 the tests expect the camera to keep
		// ahead of the player.
		camera.transform.position = new Vector3(4.18f, 2.8f, -10);
		Transform entities = new GameObject("Entities").transform;

		BulletManager bullets = Part<BulletManager>("BulletManager");
		// One blood prefab is made first so both bullet kinds can share it.
		GameObject blood = Engine.MakePrefab(Body<Blood>("Blood", 0.3f).gameObject);
		bullets.DefaultBulletPrefab = Engine.MakePrefab(Body<Bullet>("Bullet", 0.2f).gameObject);
		bullets.DefaultBulletPrefab.GetComponent<Bullet>().BloodPrefab = blood;
		bullets.TommyGunBullet = Engine.MakePrefab(Body<TommyBullet>("TommyBullet", 0.2f).gameObject);
		bullets.TommyGunBullet.GetComponent<TommyBullet>().BloodPrefab = blood;
		bullets.BulletFolder = new GameObject("Bullets").transform;

		AudioManager audio = Part<AudioManager>("AudioManager");
		audio.Music = audio.gameObject.AddComponent<AudioSource>();
		audio.Effects = audio.gameObject.AddComponent<AudioSource>();
		// The clip names are the ones the tests look for among the effects played.
		audio.Clips = new AudioClipDictEntry[] { Clip("Reload"), Clip("Death") };

		HideUI hide = Part<HideUI>("HideUI");
		hide.GameOver = Part<CanvasGroup>("GameOver");

		PlayerManager players = Part<PlayerManager>("PlayerManager");
		// The prefab stands at x 0; the tests expect the spawned player at 2.18.
		players.PlayerPrefab = Engine.MakePrefab(Fighter<Player>("Player", 0).gameObject);
		players.EntityFolder = entities;
		players.MainCamera = camera;
		players.HealthUI = Part<Text>("HealthUI");
		players.DistanceText = Part<Text>("DistanceText");
		players.TimerUI = Part<Slider>("TimerUI");
		players.HideQTE = Part<CanvasGroup>("HideQTE");
		// The eight glyph slots, the four hats and every sprite, each named after its field.
		foreach (FieldInfo field in typeof(PlayerManager).GetFields()) {
			// GetFields gives public fields only, so other fields are not filled here.
			if (field.FieldType == typeof(Image))
				field.SetValue(players, Part<Image>(field.Name));
			else if (field.FieldType == typeof(Sprite))
				field.SetValue(players, Art(field.Name));
		}

		// Made only so the scene holds a GameManager; nothing here refers to it.
		Part<GameManager>("GameManager");

		for (int i = 0; i < 3; i++) {
			// Enemies stand at x 14, 22 and 30.
			Enemy enemy = Fighter<Enemy>("Enemy" + (i + 1), 14 + 8 * i);
			// The tests expect an untouched enemy to still have 60.
			enemy.CurrentHealth = 60;
			enemy.transform.parent = entities;
		}

		// Where the first enemy meets the player, however soon the player walks.
		SwapBloodyVersion fence = Body<SwapBloodyVersion>("Fence", 1);
		// A box 8 wide centred on x 10 spans 6 to 14, reaching the first enemy at 14.
		fence.GetComponent<BoxCollider2D>().size = new Vector2(8, 1);
		fence.transform.position = new Vector3(10, 0.16f, 0);
		fence.Renderer = fence.GetComponent<SpriteRenderer>();
		fence.BloodySprite = Art("BloodySprite");

		SpriteSwap lamp = Body<SpriteSwap>("Lamp", 1);
		lamp.transform.position = new Vector3(6, 3, 0);
		lamp.Renderer = lamp.GetComponent<SpriteRenderer>();
		lamp.Alternate = Art("Alternate");
	}

	/// <summary>
	/// Names are not unique; two calls with one name give two objects.
	/// </summary>
	private static T Part<T>(string name) where T : Component {
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>
	/// An object with a sprite named after it and a box of the given size.
	/// </summary>
	private static T Body<T>(string name, float size) where T : Component {
		T part = Part<T>(name);
		// The sprite carries the object's name, which the tests read back.
		part.gameObject.AddComponent<SpriteRenderer>().sprite = Art(name);
		part.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
		return part;
	}

	private static T Fighter<T>(string name, float x) where T : Entity {
		// Fighters are one-unit boxes, so two closer than 1 apart overlap.
		T entity = Body<T>(name, 1);
		entity.Animator = entity.gameObject.AddComponent<Animator>();
		entity.Renderer = entity.GetComponent<SpriteRenderer>();
		entity.transform.position = new Vector3(x, 0.16f, 0);
		return entity;
	}

	private static Sprite Art(string name) {
		// A blank sprite with only a name; the tests compare sprites by name.
		return new Sprite { name = name };
	}

	private static AudioClipDictEntry Clip(string name) {
		return new AudioClipDictEntry { Name = name, Clip = new AudioClip { name = name } };
	}
}
