/*
 * Splash timer that waits StillDuration seconds, fades FadeMask alpha from 0 to 1 over
 * FadeDuration, and then loads GoToScene.
 */
using UnityEngine;

public class TitleFade : MonoBehaviour
{
	private float _currentFadeTime;

	public string GoToScene = "TitleScene";

	public float StillDuration = 0.5f;
	public float FadeDuration = 1.0f;
	public CanvasGroup FadeMask;
	// Use this for initialization
	protected void Start ()
	{
		_currentFadeTime = 0;
	}
	
	// Update is called once per frame
	protected void Update ()
	{
		_currentFadeTime += Time.deltaTime;

		// With the defaults, at 1.0 second the value is (1 - 1 + 0.5) / 1 = 0.5, so alpha is 0.5;
		// before 0.5 seconds, alpha stays 0.
		FadeMask.alpha = 1 - Mathf.Clamp((FadeDuration - _currentFadeTime + StillDuration) / FadeDuration, 0, 1);

		if(_currentFadeTime > FadeDuration + StillDuration)
		{
			Application.LoadLevel(GoToScene);
		}
	}
}
