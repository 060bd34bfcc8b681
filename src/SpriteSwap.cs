/*
 * Makes a sprite flicker in bursts. Every FlickerTime seconds since level load, Update toggles the
 * renderer between its starting sprite and Alternate, once per Duration seconds. Each toggle adds
 * to the count, and the burst stops once the count exceeds Count, so the default of 7 gives eight
 * toggles and ends on the starting sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteSwap : MonoBehaviour
{
	public SpriteRenderer Renderer;
	public Sprite Alternate;

	public float FlickerTime = 5.0f;
	public float Duration = 0.01f;
	public int Count = 7;

	private bool _flickering = false;

	private float _currentTime = 0.0f;
	private float _flickerTimer = 0.0f;
	private int _currentFlickerCount = 0;

	private Sprite _default = null;
	// Use this for initialization
	protected void Start ()
	{
		_currentTime = Time.timeSinceLevelLoad;
		_default = Renderer.sprite;
	}
	
	// Update is called once per frame
	protected void Update ()
	{
		if(_flickering)
		{
			// The timer only grows on frames without a toggle, so each toggle takes Duration plus
			// one frame.
			if(_flickerTimer > Duration)
			{
				if(Renderer.sprite == Alternate)
				{
					Renderer.sprite = _default;
				}
				else
				{
					Renderer.sprite = Alternate;
				}
				_flickerTimer = 0.0f; 
				++_currentFlickerCount;
			}
			else
			{
				_flickerTimer += Time.deltaTime;
			}

			if(_currentFlickerCount > Count)
			{
				_flickering = false;
			}
		}

		if(_currentTime + FlickerTime < Time.timeSinceLevelLoad)
		{
			_flickering = true;
			_currentTime = Time.timeSinceLevelLoad;
			_currentFlickerCount = 0;
		}
	}
}
