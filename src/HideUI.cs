using UnityEngine;

/// <summary>
/// The game-over panel: hidden at start, shown when the player dies.
/// </summary>
public class HideUI : Singleton<HideUI>
{
	public CanvasGroup GameOver;

	protected void Start()
	{
		GameOver.alpha = 0;
	}

	public static void ShowGameOver()
	{
		Instance.GameOver.alpha = 1;
	}
}
