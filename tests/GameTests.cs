/*
 * Plays the game through the host's scenes and text commands. Tests either start from the splash
 * that Program.Start opens or load a scene, then drive input through Program.Command or Input and
 * advance time with Program.Wait and Engine.Step. They check scene names, UI alpha, positions,
 * animator states and played sounds. The duel tests use WalkIntoDuel and ShownKeys from World to
 * enter duels and read their keys.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game as played through the example host's scenes and commands.
/// </summary>
public class GameTests : World {
	[Fact]
	public void SplashFadesInThenLoadsTheTitle() {
		Program.Wait(1);
		// After one second the fade mask is about half opaque, to one decimal place, and the
		// splash is still loaded. By 1.6 seconds the title has replaced it.
		Assert.Equal(0.5f, GameObject.Find("FadeMask").GetComponent<CanvasGroup>().alpha, 1);
		Assert.Equal("Splash", Application.loadedLevelName);
		Program.Wait(0.6f);
		Assert.Equal("TitleScene", Application.loadedLevelName);
	}

	[Fact]
	public void TitleStartsTheGameAfterItsFadeByPadStartOrByItsButton() {
		Engine.Load("TitleScene");
		Program.Command("pad Start");
		// Pad Start waits for the fade: the title is still loaded at 0.5 seconds and the main
		// scene by 1.1.
		Program.Wait(0.5f);
		Assert.Equal("TitleScene", Application.loadedLevelName);
		Program.Wait(0.6f);
		Assert.Equal("MainScene", Application.loadedLevelName);

		Engine.Load("TitleScene");
		// The click reports true but loads nothing at once; the same fade delay applies.
		Assert.True(Program.Command("click StartButton"));
		Assert.Equal("TitleScene", Application.loadedLevelName);
		Program.Wait(1.1f);
		Assert.Equal("MainScene", Application.loadedLevelName);
	}

	[Fact]
	public void MainSceneSpawnsThePlayerWithItsTommyGunAndWritesBothFiles() {
		PlayerManager players = StartMain();
		Assert.Equal(2.18f, players.Player.transform.position.x, 2);
		Assert.IsType<TommyGun>(players.Player.Weapon);
		Assert.True(File.Exists(Path.Combine(Data, "Settings.xml")));
		Assert.True(File.Exists(Path.Combine(Data, "KeyBindings.xml")));
		// These are the same defaults SettingsTests reads from a fresh GameSettings: width 1024
		// and volume 0.75.
		Assert.Equal(1024, Screen.width);
		Assert.Equal(0.75f, AudioManager.Instance.Effects.volume);
	}

	[Fact]
	public void WalkingRightMovesThePlayerTheCameraAndTheDistance() {
		PlayerManager players = StartMain();
		Program.Command("stick 1 0 0.2");
		// The stick command moves the player exactly one unit, from the spawn x of 2.18 to 3.18.
		Assert.Equal(3.18f, players.Player.transform.position.x, 2);
		Input.SetKey(KeyCode.D, true);
		Program.Wait(0.6f);
		Assert.Equal("PlayerWalkRight", players.Player.Animator.state);
		Input.SetKey(KeyCode.D, false);
		Engine.Step(Program.Frame);
		Assert.Equal("PlayerIDle", players.Player.Animator.state);
		Assert.Equal("4.0 ft", players.DistanceText.text);
		// The camera stays two units to the right of the player, to three decimals.
		Assert.Equal(players.Player.transform.position.x + 2, players.MainCamera.transform.position.x, 3);
		Assert.Equal(1.4f, GameManager.Instance.TotalDifficulty, 2);
	}

	[Fact]
	public void DuelWonByTheShownKeysMakesThePlayerFireAndAWrongKeyTheEnemy() {
		PlayerManager players = StartMain();
		GameManager.Instance.DistancePerDifficulty = 2;
		Enemy enemy = WalkIntoDuel();
		Assert.Equal(0.5f, Time.timeScale, 1);
		Enemy second = All<Enemy>()[1];
		float secondX = second.transform.position.x;
		// While one duel runs, a second enemy cannot be put into conflict.
		Assert.False(players.SetConflict(second));

		string[] keys = ShownKeys(players);
		Assert.Equal(3, keys.Length);
		// Takes the first of the four pad letters that differs from the first shown key, so this
		// press is always wrong.
		string wrong = new[] { "A", "B", "X", "Y" }.First(k => k != keys[0]);
		Program.Command("key " + wrong);
		// A wrong key makes the enemy fire 12 bullets that are not TommyBullets, and the shown
		// keys stay the same.
		Assert.Equal(12, All<Bullet>().Count(b => !(b is TommyBullet)));
		Assert.Equal("Fire", enemy.Animator.state);
		Assert.Equal(keys, ShownKeys(players));

		foreach (string key in keys)
			Program.Command("key " + key);
		// Entering all three shown keys in order makes the player fire six TommyBullets, ending on
		// the reload sound.
		Assert.Equal(6, All<TommyBullet>().Length);
		Assert.Equal("Reload", AudioManager.Instance.Effects.played.Last().clip.name);
		Program.Wait(1);
		Assert.True(enemy.CurrentHealth <= 0);
		Assert.True(second.transform.position.x < secondX);
	}

	[Fact]
	public void DuelIsDroppedAtTheTimeoutBeyondSixUnits() {
		PlayerManager players = StartMain();
		Enemy enemy = WalkIntoDuel();
		// The player is moved seven units left of the enemy, past six, so the duel is dropped once
		// MaxConflictTime runs out.
		players.Player.transform.position = new Vector3(enemy.transform.position.x - 7, 0.16f, 0);
		Program.Wait(players.MaxConflictTime + 0.1f);
		Assert.False(enemy.InConflict);
		Assert.Equal(0, players.HideQTE.alpha);
	}

	[Fact]
	public void DeathShowsGameOverAndAPadButtonReturnsToTheTitle() {
		PlayerManager players = StartMain();
		players.Player.CurrentHealth = 0;
		Program.Wait(0.2f);
		Assert.Equal("PlayerDie", players.Player.Animator.state);
		Assert.Equal("Death", AudioManager.Instance.Effects.played.Single().clip.name);
		Assert.Equal(1, HideUI.Instance.GameOver.alpha);
		// The sprite is opaque 0.2 seconds after death and fully transparent 0.3 seconds later.
		Assert.Equal(1, players.Player.Renderer.color.a);
		Program.Wait(0.3f);
		Assert.Equal(0, players.Player.Renderer.color.a);
		Program.Command("pad A");
		// Pad A leaves at once, with no fade to wait for.
		Assert.Equal("TitleScene", Application.loadedLevelName);
	}

	[Fact]
	public void TimeScaleIsBackToOneAfterADuel() {
		PlayerManager players = StartMain();
		WalkIntoDuel();
		Assert.True(Time.timeScale < 1);
		foreach (string key in ShownKeys(players))
			Program.Command("key " + key);
		Program.Wait(0.1f);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void BloodTurnsTheFenceBloodyAndIsSoakedUp() {
		StartMain();
		Bullet bullet = BulletManager.Instance.DefaultBulletPrefab.GetComponent<Bullet>();
		GameObject blood = Object.Instantiate(bullet.BloodPrefab);
		// The blood comes from the default bullet prefab and is placed at x 10 and height 0.16.
		// One frame later the fence's sprite has changed and the blood is destroyed.
		blood.transform.position = new Vector3(10, 0.16f, 0);
		Engine.Step(Program.Frame);
		Assert.Equal("BloodySprite", GameObject.Find("Fence").GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(blood == null);
	}

	[Fact]
	public void LampFlickersBetweenItsSpriteAndTheAlternate() {
		StartMain();
		SpriteRenderer lamp = GameObject.Find("Lamp").GetComponent<SpriteRenderer>();
		Program.Wait(5);
		Assert.Equal("Lamp", lamp.sprite.name);
		// Records the sprite over twelve frames. Alternate must appear, and Lamp must come back
		// after it.
		var seen = Enumerable.Range(0, 12).Select(i => { Engine.Step(Program.Frame); return lamp.sprite.name; }).ToList();
		Assert.Contains("Alternate", seen);
		Assert.Contains("Lamp", seen.Skip(seen.IndexOf("Alternate")));
	}
}
