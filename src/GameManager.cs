using UnityEngine;
using InputSystem;

/// <summary>
/// Starts the main scene, and holds the settings version, the loaded settings and the difficulty.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	/// <summary>
	/// Settings files stored under another version are upgraded when loaded.
	/// </summary>
	public int ClientVersion = 1;

	/// <summary>
	/// Units the player walks for each point of difficulty.
	/// </summary>
	public float DistancePerDifficulty = 10.0f;

	private GameSettings _settings;

	/// <summary>
	/// At least 1, rising with the distance walked from the spawn point at x 2.18.
	/// </summary>
	public float TotalDifficulty
	{
		get { return 1.0f + Mathf.Max(0, PlayerManager.Instance.Player.transform.position.x - 2.18f) / DistancePerDifficulty; }
	}

	protected void Start()
	{
		InputManager.Instance.Initialize();
		InputActions.Instance.Initialize();

		_settings = GameSettings.Load();
		_settings.Save();
		Screen.SetResolution(_settings.ResolutionWidth, _settings.ResolutionHeight, _settings.Fullscreen);
		AudioManager.Instance.Music.volume = _settings.MusicVolume;
		AudioManager.Instance.Effects.volume = _settings.SfxVolume;

		PlayerManager.Instance.Initialize();
		PlayerManager.Instance.SpawnPlayer();
	}
}
