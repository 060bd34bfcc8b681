/*
 * Title screen that starts a fade when the Start button is pressed or StartGame is called, raising
 * FadeMask alpha from 0 to 1 over FadeDuration and then loading MainScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleScript : MonoBehaviour
{
	public CanvasGroup FadeMask;

	private float _currentFadeTime;
	private bool start = false;

	public float FadeDuration = 1.0f;

	public void StartGame()
	{
		start = true;
		_currentFadeTime = 0;
	}

	protected void Update()
	{
		if(InputSystem.InputManager.ButtonPressed(InputSystem.ButtonCode.Start))
		{
			start = true;
		}

		if(start)
		{
			FadeMask.alpha = 1 - Mathf.Clamp ((FadeDuration - _currentFadeTime) / FadeDuration, 0, 1);
			_currentFadeTime += Time.deltaTime;

			if(_currentFadeTime > FadeDuration)
			{
				Application.LoadLevel("MainScene");
			}
		}
	}
}
