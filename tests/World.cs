using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's world is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world, with the example host started on a data folder of its
/// own.
/// </summary>
public abstract class World : IDisposable {
	protected readonly string Data = Directory.CreateTempSubdirectory("duel").FullName;

	protected World() {
		Program.Start(Data);
	}

	public void Dispose() {
		Directory.Delete(Data, true);
	}

	/// <summary>
	/// Loads the main scene and runs its first frame, where GameManager starts the game.
	/// </summary>
	protected static PlayerManager StartMain() {
		Engine.Load("MainScene");
		Engine.Step(Program.Frame);
		return PlayerManager.Instance;
	}

	protected static T[] All<T>() where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	/// <summary>
	/// Holds D until the first enemy takes the duel.
	/// </summary>
	protected static Enemy WalkIntoDuel() {
		Program.Command("hold D 1");
		Program.Wait(1);
		Enemy enemy = All<Enemy>().Single(e => e.InConflict);
		Assert.Equal(1, PlayerManager.Instance.HideQTE.alpha);
		return enemy;
	}

	/// <summary>
	/// The keys the duel's slots show, in order: the button letter follows the glyph set's name.
	/// </summary>
	protected static string[] ShownKeys(PlayerManager players) {
		return Program.Slots(players).Where(s => s.sprite != players.Blank).Select(s => s.sprite.name.Replace("Xbox", "").Replace("Cthulhu", "").Substring(0, 1)).ToArray();
	}
}
