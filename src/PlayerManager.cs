/*
 * Runs the player side of the game each frame: moving the player, keeping the camera on them,
 * updating the distance and hat displays, and running the button-sequence duel against an enemy.
 * SetConflict starts a duel, and SetRandomInput fills up to eight on-screen slots with a random
 * A/B/X/Y sequence, kept in _buttonOrder with its images in _imageOrder. Update checks presses
 * against that sequence and counts down a real-time timer while the game runs slowed. A finished
 * sequence makes the player fire and pauses duels for a second, while a wrong press or a timeout
 * makes the enemy fire. After death, a short wait passes before any button returns to the title
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlayerManager : Singleton<PlayerManager>
{
	public GameObject PlayerPrefab;
	public Transform EntityFolder;

	public Text HealthUI;
	public Camera MainCamera;
	public Image Button1;
	public Image Button2;
	public Image Button3;
	public Image Button4;
	public Image Button5;
	public Image Button6;
	public Image Button7;
	public Image Button8;

	public Sprite CthulhuA;
	public Sprite CthulhuB;
	public Sprite CthulhuX;
	public Sprite CthulhuY;
	public Sprite CthulhuAHalf;
	public Sprite CthulhuBHalf;
	public Sprite CthulhuXHalf;
	public Sprite CthulhuYHalf;
	public Sprite CthulhuAFull;
	public Sprite CthulhuBFull;
	public Sprite CthulhuXFull;
	public Sprite CthulhuYFull;
	public Sprite XboxA;
	public Sprite XboxB;
	public Sprite XboxX;
	public Sprite XboxY;
	public Sprite Blank;
	public CanvasGroup HideQTE;

	public Slider TimerUI;

	public Image Hat1;
	public Image Hat2;
	public Image Hat3;
	public Image Hat4;

	public Sprite HatSprite;

	public Text DistanceText;

	/// <summary>
	/// Set by SpawnPlayer; Update, UpdateHatCount and the duel code all dereference it every frame.
	/// </summary>
	private Player _player;

	/// <summary>
	/// Index into _buttonOrder of the next button the player must press; reaching the list's count
	/// solves the sequence.
	/// </summary>
	private int _inputSuccessNum;
	/// <summary>
	/// Required buttons as 0..3 for A, B, X, Y; _imageOrder holds the on-screen image for each
	/// entry at the same index.
	/// </summary>
	private List<int> _buttonOrder;
	private List<Image> _imageOrder;
	/// <summary>
	/// Set when a sequence is completed; SetRandomInput only builds a new sequence when this is set
	/// or no sequence exists yet.
	/// </summary>
	private bool _solved = false;

	/// <summary>
	/// Enemy currently dueling the player, or null; SetConflict only accepts a new enemy while this
	/// is null.
	/// </summary>
	private Enemy _currentConflict;
	private float _maxConflictTime;
	/// <summary>
	/// Seconds left before the enemy fires, counted in unscaled time and reset to _maxConflictTime
	/// after every shot.
	/// </summary>
	private float _conflictTime;

	/// <summary>
	/// Time scale that Update eases Time.timeScale back toward; it stays 0 until Initialize sets it
	/// to 1.
	/// </summary>
	private float _targetTimeScale = 0.0f;

	/// <summary>
	/// Rate, in time-scale units per real second, at which Update moves Time.timeScale toward its
	/// target.
	/// </summary>
	public float TimeScaleMultiplier = 0.75f;

	/// <summary>
	/// Seconds since the player's health reached zero; 0 means the death effects have not played
	/// yet.
	/// </summary>
	private float _deadTime = 0.0f;

	/// <summary>
	/// Pause after the player's successful shot, during which the duel timer and input checks stop;
	/// it counts down in scaled time.
	/// </summary>
	private float _conflictDelay = 0.0f;

	//Public getters
	public Player Player { get { return _player; } }
	public float MaxConflictTime { get { return _maxConflictTime; } }

	public override void Initialize()
	{
		_targetTimeScale = 1.0f;

		base.Initialize();
	}

	/// <summary>
	/// Returns false and changes nothing while another enemy is already dueling. Otherwise the time
	/// limit is 3 seconds plus half the difficulty, capped at 7: difficulty 2 gives 4 seconds, and
	/// 8 or more gives 7.
	/// </summary>
	public bool SetConflict(Enemy enemy)
	{
		if (_currentConflict == null)
		{
			_currentConflict = enemy;
			SetRandomInput((int)GameManager.Instance.TotalDifficulty);
			_maxConflictTime = Mathf.Min(3.0f + GameManager.Instance.TotalDifficulty / 2.0f, 7.0f);
			_conflictTime = _maxConflictTime;
			PlayerManager.Instance.Player.Animator.CrossFade("PlayerIDle", 0);
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Builds a new sequence only when the previous one was solved or none exists; otherwise the
	/// current sequence and progress stay as they are, which is what the timeout and wrong-press
	/// paths get. Slots hideUI through count+hideUI-1 are filled so the sequence sits centered in
	/// the eight images: count 4 gives hideUI 2 and fills slots 2 to 5, count 1 fills only slot 3,
	/// and any count of 8 or more fills all eight. Unused slots show Blank.
	/// </summary>
	public void SetRandomInput(int count)
	{
		if (_solved || _buttonOrder == null)
		{
			_solved = false;
			_inputSuccessNum = 0;
			_buttonOrder = new List<int>();
			_imageOrder = new List<Image>();
			int hideUI = 4 - Mathf.CeilToInt(count / 2.0f);
			if (count + hideUI > 0 && hideUI <= 0)
			{
				int button1 = UnityEngine.Random.Range(0, 4);
				Button1.sprite = SpriteGetButton(button1);
				_buttonOrder.Add(button1);
				_imageOrder.Add(Button1);
			}
			else
			{
				Button1.sprite = Blank;
			}
			if (count + hideUI > 1 && hideUI <= 1)
			{
				int button2 = UnityEngine.Random.Range(0, 4);
				Button2.sprite = SpriteGetButton(button2);
				_buttonOrder.Add(button2);
				_imageOrder.Add(Button2);
			}
			else
			{
				Button2.sprite = Blank;
			}
			if (count + hideUI > 2 && hideUI <= 2)
			{
				int button3 = UnityEngine.Random.Range(0, 4);
				Button3.sprite = SpriteGetButton(button3);
				_buttonOrder.Add(button3);
				_imageOrder.Add(Button3);
			}
			else
			{
				Button3.sprite = Blank;
			}
			if (count + hideUI > 3 && hideUI <= 3)
			{
				int button4 = UnityEngine.Random.Range(0, 4);
				Button4.sprite = SpriteGetButton(button4);
				_buttonOrder.Add(button4);
				_imageOrder.Add(Button4);
			}
			else
			{
				Button4.sprite = Blank;
			}
			if (count + hideUI > 4 && hideUI <= 4)
			{
				int button5 = UnityEngine.Random.Range(0, 4);
				Button5.sprite = SpriteGetButton(button5);
				_buttonOrder.Add(button5);
				_imageOrder.Add(Button5);
			}
			else
			{
				Button5.sprite = Blank;
			}
			if (count + hideUI > 5 && hideUI <= 5)
			{
				int button6 = UnityEngine.Random.Range(0, 4);
				Button6.sprite = SpriteGetButton(button6);
				_buttonOrder.Add(button6);
				_imageOrder.Add(Button6);
			}
			else
			{
				Button6.sprite = Blank;
			}
			if (count + hideUI > 6 && hideUI <= 6)
			{
				int button7 = UnityEngine.Random.Range(0, 4);
				Button7.sprite = SpriteGetButton(button7);
				_buttonOrder.Add(button7);
				_imageOrder.Add(Button7);
			}
			else
			{
				Button7.sprite = Blank;
			}
			if (count + hideUI > 7 && hideUI <= 7)
			{
				int button8 = UnityEngine.Random.Range(0, 4);
				Button8.sprite = SpriteGetButton(button8);
				_buttonOrder.Add(button8);
				_imageOrder.Add(Button8);
			}
			else
			{
				Button8.sprite = Blank;
			}
		}
	}

	/// <summary>
	/// Picks art for a button index from a random roll between 0 and 4 plus the difficulty. A roll
	/// up to 6 gives the plain button sprite, up to 8 the Cthulhu one, up to 10 the half version,
	/// and anything above that the full version. At difficulty 2 the roll never exceeds 6, so only
	/// plain sprites appear; higher difficulty makes the other sets likelier. Indexes outside 0..3
	/// return null.
	/// </summary>
	public Sprite SpriteGetButton(int index)
	{
		float ran = UnityEngine.Random.Range(0, 4 + GameManager.Instance.TotalDifficulty);
		if (ran <= 6)
		{
			switch (index)
			{
			case 0:
				return XboxA;
			case 1:
				return XboxB;
			case 2:
				return XboxX;
			case 3:
				return XboxY;
			}
		}
		else if (ran <= 8)
		{
			switch (index)
			{
			case 0:
				return CthulhuA;
			case 1:
				return CthulhuB;
			case 2:
				return CthulhuX;
			case 3:
				return CthulhuY;
			}
		}
		else if( ran <= 10)
		{
			switch (index)
			{
			case 0:
				return CthulhuAHalf;
			case 1:
				return CthulhuBHalf;
			case 2:
				return CthulhuXHalf;
			case 3:
				return CthulhuYHalf;
			}
		}
		else
		{
			switch (index)
			{
			case 0:
				return CthulhuAFull;
			case 1:
				return CthulhuBFull;
			case 2:
				return CthulhuXFull;
			case 3:
				return CthulhuYFull;
			}
		}

		return null;
	}

	/// <summary>
	/// Maps sequence values 0..3 to A, B, X, Y; any other value falls back to A.
	/// </summary>
	public InputSystem.ButtonCode IntToButton(int buttonIndex)
	{
		switch (buttonIndex)
		{
		case 0:
			return InputSystem.ButtonCode.A;
		case 1:
			return InputSystem.ButtonCode.B;
		case 2:
			return InputSystem.ButtonCode.X;
		case 3:
			return InputSystem.ButtonCode.Y;
		}
		return InputSystem.ButtonCode.A;
	}

	/// <summary>
	/// Keyboard counterpart of IntToButton, with the same order and the same fallback to A.
	/// </summary>
	public KeyCode IntToKey(int keyIndex)
	{
		switch(keyIndex)
		{	
		case 0:
			return KeyCode.A;
		case 1:
			return KeyCode.B;
		case 2:
			return KeyCode.X;
		case 3:
			return KeyCode.Y;
		}
		return KeyCode.A;
	}

	/// <summary>
	/// Shows one hat per 25 health, lighting each slot above 0, 25, 50 and 75: health 60 shows
	/// three hats. Every slot shows Blank when no HatSprite is set.
	/// </summary>
	public void UpdateHatCount()
	{
		if(_player.CurrentHealth > 0 && HatSprite != null)
		{
			Hat1.sprite = HatSprite;
		}
		else
		{
			Hat1.sprite = Blank;
		}

		if(_player.CurrentHealth > 25 && HatSprite != null)
		{
			Hat2.sprite = HatSprite;
		}
		else
		{
			Hat2.sprite = Blank;
		}

		if(_player.CurrentHealth > 50 && HatSprite != null)
		{
			Hat3.sprite = HatSprite;
		}
		else
		{
			Hat3.sprite = Blank;
		}

		if(_player.CurrentHealth > 75 && HatSprite != null)
		{
			Hat4.sprite = HatSprite;
		}
		else
		{
			Hat4.sprite = Blank;
		}
	}

	protected void Update()
	{
		// Distance is measured from x = 2.18, the player's spawn position, so it reads 0.0 ft at
		// the start.
		DistanceText.text = string.Format("{0:0.0} ft", _player.transform.position.x - 2.18f);

		UpdateHatCount ();

		// _deadTime only grows after death, so this check waits 0.4 seconds after dying before a
		// face, Start or Select press loads the title scene.
		if(_deadTime > 0.4f)
		{
			if(InputSystem.InputManager.ButtonPressed (InputSystem.ButtonCode.A) 
				|| InputSystem.InputManager.ButtonPressed (InputSystem.ButtonCode.B) 
				|| InputSystem.InputManager.ButtonPressed (InputSystem.ButtonCode.X) 
				|| InputSystem.InputManager.ButtonPressed (InputSystem.ButtonCode.Y) 
				|| InputSystem.InputManager.ButtonPressed (InputSystem.ButtonCode.Start) 
				|| InputSystem.InputManager.ButtonPressed (InputSystem.ButtonCode.Select) )
			{
				Application.LoadLevel("TitleScene");
			}
		}

		// Marks a duel that ended this frame so that the else branch below skips its delay
		// countdown and time-scale reset for this frame.
		bool conflictEnded = false;
		if(_currentConflict != null)
		{
			// A duel ends as soon as either side has no health left.
			if(_currentConflict.CurrentHealth <= 0 || _player.CurrentHealth <= 0)
			{
				_currentConflict = null;
				conflictEnded = true;
			}
		}

		if (_currentConflict != null && _conflictDelay <= 0.0f)
		{
			// Unscaled time keeps the countdown in real seconds even though the duel slows the
			// game to half speed.
			_conflictTime -= Time.unscaledDeltaTime;
			TimerUI.value = _conflictTime / _maxConflictTime;
			Time.timeScale = 0.5f;

			// On timeout the enemy shoots at the player and the timer restarts; an enemy more than
			// 6 units away along x is released from the duel.
			if(_conflictTime <= 0.0f)
			{
				_currentConflict.FireWeapon(UnityEngineExtensions.AngleBetween(Gerstner.SwizzleXY(_currentConflict.transform.position), Gerstner.SwizzleXY(_player.transform.position)));
				_currentConflict.Animator.speed = 1.0f;
				_currentConflict.Animator.CrossFade("Fire", 0.0f);
				_conflictTime = _maxConflictTime;
				if(Mathf.Abs(_player.transform.position.x - _currentConflict.transform.position.x) > 6.0f)
				{
					_currentConflict.FinishFiring = 0.4f;
					_currentConflict.InConflict = false;
					_currentConflict = null;
				}

				SetRandomInput((int)GameManager.Instance.TotalDifficulty);
			}
		}
		else if (!conflictEnded)
		{
			// Outside a duel, or during the pause after a shot, the delay runs down in scaled time
			// and the game returns to full speed.
			_conflictDelay -= Time.deltaTime;
			Time.timeScale = 1.0f;
		}

		// Eases the time scale toward its target by TimeScaleMultiplier per real second, and snaps
		// to the target once it is within one step. During a duel, the 0.5 set above is eased in
		// the same frame: at 0.016 s per frame and a multiplier of 0.75, the scale ends at 0.512.
		if(Time.timeScale != _targetTimeScale)
		{
			float direction = Mathf.Sign(Time.timeScale - _targetTimeScale);
			float change = direction * Time.unscaledDeltaTime * TimeScaleMultiplier;
			if(Mathf.Abs(Time.timeScale - _targetTimeScale) > Mathf.Abs(change))
			{
				Time.timeScale -= change;
			}
			else
			{
				Time.timeScale = _targetTimeScale;
			}
		}

		if(_player.CurrentHealth > 0)
		{
			if(_currentConflict == null)
			{
				// The player can only walk when not dueling; y is pinned to 0.16 and z to 0.
				float moveX = InputSystem.InputActions.ActionValue(InputSystem.InputAction.MoveRight);
				_player.transform.position = new Vector3(_player.transform.position.x + moveX * _player.MovementSpeed * Time.deltaTime, 0.16f, 0.00f);
				_player.HandleAnimation(new Vector2(moveX, 0.0f));
			}

			//if in a conflict
			if(_currentConflict != null && _conflictDelay <= 0.0f)
			{
				HideQTE.alpha = 1;

				//check which button is pressed, and if you have input anything
				//stop the time ticker and reset the timer
				for(int i = 0; i < 4; i++)
				{
					if(_buttonOrder[_inputSuccessNum] == i)
					{
						if(InputSystem.InputManager.ButtonPressed(IntToButton(i))
							|| InputSystem.InputManager.KeyPressed(IntToKey(i)))
						{	
							_imageOrder[_inputSuccessNum].sprite = Blank;
							++_inputSuccessNum;
							// Completing the sequence flags it solved so that SetRandomInput
							// builds a new one; the player then shoots the enemy, and duel checks
							// pause for one second.
							if(_inputSuccessNum >= _buttonOrder.Count)
							{
								_solved = true;
								SetRandomInput((int)GameManager.Instance.TotalDifficulty);
								float angle = UnityEngineExtensions.AngleBetween(Gerstner.SwizzleXY(_player.transform.position), Gerstner.SwizzleXY(_currentConflict.transform.position));
								_player.FireWeapon(angle);
								_conflictDelay = 1.0f;
								_conflictTime = _maxConflictTime;
								HideQTE.alpha = 0;
								_player.Animator.CrossFade("PlayerFire", 0.1f);
								if(Mathf.Abs(_player.transform.position.x - _currentConflict.transform.position.x) > 6.0f)
								{
									_currentConflict.InConflict = false;
									_currentConflict = null;
								}
							}
							else
							{
								AudioManager.Reload();
								_player.HandleAnimation(new Vector2(0,0));
							}
						}
					}
					else
					{
						if(InputSystem.InputManager.ButtonPressed(IntToButton(i))
							|| InputSystem.InputManager.KeyPressed(IntToKey(i)))
						{
							_currentConflict.FireWeapon(UnityEngineExtensions.AngleBetween(Gerstner.SwizzleXY(_currentConflict.transform.position), Gerstner.SwizzleXY(_player.transform.position)));
							_currentConflict.Animator.speed = 1.0f;
							_currentConflict.Animator.CrossFade("Fire", 0.1f);
							_conflictTime = _maxConflictTime;
							if(Mathf.Abs(_player.transform.position.x - _currentConflict.transform.position.x) > 6.0f)
							{
								_currentConflict.FinishFiring = 0.4f;
								_currentConflict.InConflict = false;
								_currentConflict = null;
							}
							SetRandomInput((int)GameManager.Instance.TotalDifficulty);
						}
					}
				}
			}
			else
			{
				HideQTE.alpha = 0;
			}
		}
		//if the player is dead
		else
		{
			// _deadTime is still 0 only on the first dead frame, so the death animation, sound and
			// game-over screen start once.
			if(_deadTime == 0)
			{
				_player.SetAnimationState("PlayerDie");
				AudioManager.Death();
				HideUI.ShowGameOver();
			}
			_deadTime += Time.deltaTime;
			if(_deadTime > 0.4f)
			{
				// After 0.4 seconds, the player sprite is made fully transparent.
				_player.Renderer.color = new Color(0, 0, 0, 0);
			}
		}

		// The camera keeps a fixed height and depth and stays 2 units ahead of the player along x.
		MainCamera.transform.position = new Vector3(_player.transform.position.x + 2, 2.8f, MainCamera.transform.position.z);
	}
	/// <summary>
	/// Creates the player from PlayerPrefab under EntityFolder at the start position and gives it a
	/// TommyGun; this must run before Update.
	/// </summary>
	public void SpawnPlayer()
	{
		_player = this.Instantiate<Player>(PlayerPrefab);
		_player.transform.parent = EntityFolder;
		_player.transform.position = new Vector3(2.18f, 0.32f, 0.0f);

		_player.Weapon = new TommyGun(0f, 10f, _player);
	}
}
