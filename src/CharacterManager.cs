/*
 * Runs the player character as a scene-wide singleton. It spawns the chosen hero prefab at the
 * start point, caches that prefab's child sprites, colliders and triggers by name, and turns the
 * direction input in `_heroDir` plus the surface in `_chaIsOn` into tk2d animations and
 * Rigidbody2D velocity. Landing and exit callbacks update `_chaIsOn` and re-run `_checkHeroDir`.
 * `_isAllowed` blocks jumping and shooting during scripted scenes. A death advances
 * `_isDieStepState` through coroutines and landings, then destroys the character and calls `_init`
 * again to respawn with a short blinking invulnerability.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so it refers to whichever CharacterManager ran Awake last.
	/// </summary>
	public static CharacterManager _instance;

	public GameManager _gameManager;
	public GameObject _heroBullet;
	public GameObject _character;
	public GameObject _shelf;

	public GameObject _foot;
	public GameObject _horseFoot;

	#region selected variants == on play
	/// <summary>
	/// Suffix added to every shooting animation name; "w1" fires one bullet per shot and "w2" fires
	/// two.
	/// </summary>
	public string _weapon = "w1";
	/// <summary>
	/// Surface the character is on, compared as a string: "ground", "air", "cow", "bridge" or
	/// "shelf". It picks the velocity and animation branch in most methods.
	/// </summary>
	public string _chaIsOn = "ground";

	/// <summary>
	/// `_lifeCheck` lowers this before it tests it, and it ends the game only below zero. Starting
	/// at 5, the first five deaths each remove one UI life and the sixth calls game over.
	/// </summary>
	public int _lifeCount = 5;
	/// <summary>
	/// Copied into the shared `OwnPrefabs._countHeroBullet` on every spawn; `_shoot` spends from
	/// that shared count, not from this field.
	/// </summary>
	private int _heroBulletMaxCount = 3;

	/// <summary>
	/// Walking speed on foot; `_init` replaces it for levels 1 to 3.
	/// </summary>
	private float _speed = 2;
	/// <summary>
	/// Base forward velocity while riding. Input adds or subtracts `_moveSpeedOnHorse`, so forward
	/// is 16+5=21 and backward is 16-5=11, and the horse never moves left.
	/// </summary>
	private float _horseSpeed = 16;
	private float _moveSpeedOnHorse = 5;
	private float _jumpForce = 15;
	private float _jumpHorseForce = 20;
	private float _jumpForceShelf = 15;
	private float _deadBounceForce = 5;
	/// <summary>
	/// `_createBullet` sets this to 25 for levels 2 and 3, and the new value stays on the field.
	/// </summary>
	private float _bulletSpeed = 10;
	private float _bulletSpeedOnHorse = 50;

	/// <summary>
	/// False during scripted movement. `_shoot` and `_jump` then do nothing, and `_landOnGround`
	/// takes its reduced branch.
	/// </summary>
	private bool _isAllowed = true;
	#endregion

	#region used to progress (check if the character are on sometime, we use currently used object, etc )
	public GameObject _curDoor;

	/// <summary>
	/// Each component is expected to be -1, 0 or 1; `_checkHeroDir` and `_idleAction` ignore any
	/// other value.
	/// </summary>
	public Vector2 _heroDir;
	/// <summary>
	/// World point the character lerps toward once it has entered a door.
	/// </summary>
	public Vector2 _doorPos;

	public bool _isJump;
	public bool _isDead;
	public bool _isWin;
	public bool _isJumpToShelf;
	public bool _isJumpDownFromShelf;
	public bool _isCanEnterDoor;
	public bool _isInDoor;
	public bool _isSafe;
	public bool _isNiceBullet;
	public bool _isDeadFromBridge;
	public bool _isOnHorse;

	#endregion

	public int _playerIndex;

	private GameObject _pos1, _pos2,
						_posCha1, _posCha2,
						_tempPos1, _tempPos2;

	private GameObject _body, _leg, _cha, _horse,
						_trigger, _collider, 
						_standTrigger, _sitTrigger, 
						_bodyWhenHorseTrigger;

	private tk2dSpriteAnimator _bodyAnimator;
	private tk2dSpriteAnimator _legAnimator;
	private tk2dSpriteAnimator _chaAnimator;
	private tk2dSpriteAnimator _horseAnimator;

	private Rigidbody2D _rigidCha;
	private Rigidbody2D _cowRigid;

	/// <summary>
	/// Gravity scale for the current level, put back after bridges, doors and death bounces set
	/// gravity to zero.
	/// </summary>
	private float _gravity;

	/// <summary>
	/// Frame counter that drives the half-transparent blink while `_isSafe` is true.
	/// </summary>
	private int _safeCounter = 0;
	/// <summary>
	/// Handle to the running invulnerability timer, kept so it can be restarted.
	/// </summary>
	private Coroutine _breakSafe;

	/// <summary>
	/// True after a forward walk step and cleared by `_idleAction`; `_checkBridge` and `_shoot`
	/// read it.
	/// </summary>
	private bool _isForwardCha = false;

	/// <summary>
	/// Death progress: 0 alive, 1 just hit, 2 bouncing, 3 landed. Landing callbacks check it to
	/// move to the next step.
	/// </summary>
	private int _isDieStepState = 0;

	private void Awake() {
		_instance = this;
	}

	void Start () {
		_init ();
	}

	/// <summary>
	/// Runs at start and again after every death, so it must rebuild all cached references for the
	/// new clone. Nothing happens once the game is over, which also stops any further respawn.
	/// </summary>
	private void _init() {
		if (_gameManager._isGameOver) {
			return;
		}

		_isNiceBullet = false;

		// Each respawn resets the weapon to "w1" and refills the shared bullet count.
		_changeWeapon(1);
		OwnPrefabs._countHeroBullet = _heroBulletMaxCount;
		_heroDir = new Vector2 (0, 0);

		// Must run before the child lookups below, because they read the newly created
		// `_character`.
		_selectPlayer ();
		_rigidCha = _character.GetComponent<Rigidbody2D> ();

		// Only level 1 writes gravityScale here. After a death on a bridge the clone starts with
		// zero gravity, and the flag is cleared so the next spawn falls normally. Other levels
		// keep the prefab's gravity until a later step assigns `_gravity`.
		if (OwnPrefabs._curLevel == 1) {
			_speed = 3;
			_jumpForce = 15;
			_jumpForceShelf = 15;
			_gravity = 3;

			if (_isDeadFromBridge) {
				_rigidCha.gravityScale = 0;
				_isDeadFromBridge = false;
			} else {
				_rigidCha.gravityScale = _gravity;
			}
		} else if (OwnPrefabs._curLevel == 2) {
			_speed = 8;
			_jumpForce = 15;
			_jumpHorseForce = 20;
			_gravity = 4;
		} else if (OwnPrefabs._curLevel == 3) {
			_speed = 8;
			_jumpForce = 23;
			_jumpForceShelf = 27;
			_gravity = 4;
		}	

		// Children are matched by exact name; any other child is ignored.
		for (int num = 0; num < _character.transform.childCount; num++) {
			string name = _character.transform.GetChild (num).gameObject.name;
			GameObject temp = _character.transform.GetChild (num).gameObject;
			if (name == "body") {
				_body = temp;
				_bodyAnimator = temp.GetComponent<tk2dSpriteAnimator> ();
			} else if (name == "leg") {
				_leg = temp;
				_legAnimator = temp.GetComponent<tk2dSpriteAnimator> ();
			} else if (name == "cha") {
				_cha = temp;
				_chaAnimator = temp.GetComponent<tk2dSpriteAnimator> ();
			} else if (name == "trigger") {
				_trigger = temp;
			} else if (name == "collider") {
				_collider = temp;
			} else if (name == "horse") {
				_horse = temp;
				_horseAnimator = temp.GetComponent<tk2dSpriteAnimator> ();
			}
		}

		for (int num = 0; num < _body.transform.childCount; num++) {
			GameObject temp = _body.transform.GetChild (num).gameObject;
			string name = temp.name;
			if (name == "fire_pos") {
				_pos1 = temp;
			} else if (name == "fire_pos1") {
				_pos2 = temp;
			}
		}

		for (int num = 0; num < _cha.transform.childCount; num++) {
			GameObject temp = _cha.transform.GetChild (num).gameObject;
			string name = temp.name;
			if (name == "fire_pos") {
				_posCha1 = temp;
			} else if (name == "fire_pos1") {
				_posCha2 = temp;
			}
		}

		for (int num = 0; num < _collider.transform.childCount; num++) {
			GameObject temp = _collider.transform.GetChild (num).gameObject;
			string name = temp.name;
			if (name == "foot") {
				_foot = temp;
			} else if (name == "horse_foot") {
				_horseFoot = temp;
			}
		}

		for (int num = 0; num < _trigger.transform.childCount; num++) {
			GameObject temp = _trigger.transform.GetChild (num).gameObject;
			string name = temp.name;
			if (name == "stand") {
				_standTrigger = temp;
			} else if (name == "sit") {
				_sitTrigger = temp;
			} else if (name == "body_whenhorse") {
				_bodyWhenHorseTrigger = temp;
			}
		}

		_isDieStepState = 0;
		// A rider respawns through `_bornAsHorse`, with input blocked until that coroutine
		// finishes.
		if (_isOnHorse) {
			_changeObject("horse_cha");

			_animationPlay(_chaAnimator, "stand_back");
			_isAllowed = false;
			StartCoroutine(_bornAsHorse());
		} else {
			_changeObject("cha");
			_changeObject("stand");
			// `_isDead` is still true when `_init` runs from a death, so the clone starts in "air"
			// and shows "stand_back" until a landing callback sets its real surface.
			if (_isDead) {
				_chaIsOn = "air";
				_animationPlay(_chaAnimator, "stand_back");
			}
		}

		// Reapplies the held input to the new clone, then starts the three-second invulnerability.
		_checkHeroDir();
		_setSafe();
	}

	#region update
	/// <summary>
	/// Every frame: steers into an open door, blinks while safe, and keeps bridge walking speed.
	/// </summary>
	private void Update() {
		_moveToDoor ();
		_safeAnimation ();

		_checkBridge ();
	}
	#endregion

	#region _selectPlayer
	/// <summary>
	/// The hero index comes from `OwnPrefabs._heroNum`, and the clone appears at the game manager's
	/// start point, which `_die` moves to the spot of the last death.
	/// </summary>
	private void _selectPlayer() {
		_playerIndex = OwnPrefabs._heroNum;
		_character = Instantiate(_gameManager._players[_playerIndex]);
		_character.GetComponent<Hero>()._gameManager = _gameManager;
		_character.transform.position = _gameManager._startPos.transform.position;
	}
	#endregion

	#region moveToCenterCamPos
	/// <summary>
	/// Places the rider at the camera's left edge and drives it at 21 for one second, then at plain
	/// horse speed 16. Camera left/right control stays off until that second has passed.
	/// </summary>
	private IEnumerator _bornAsHorse() {
		Vector3 _tmpPos = _character.transform.position;
		_tmpPos.x = CameraManager._instance._getLeftPos ();
		_character.transform.position = _tmpPos;

		CameraManager._instance._setEnableLeftRight (false);
		_rigidCha.velocity = new Vector2 (_horseSpeed + _moveSpeedOnHorse , 0);
		_changeObject ("horse_sep");
		_animationPlay (_bodyAnimator, "body_idle");
		_animationPlay (_horseAnimator, "horse_run");
		_heroDir.x = 1;

		yield return new WaitForSeconds(1);
		_heroDir.x = 0;
		_rigidCha.velocity = new Vector2 (_horseSpeed, 0);

		_isAllowed = true;
		CameraManager._instance._setEnableLeftRight (true);
	}

	/// <summary>
	/// Clears the input so the character idles, blocks input, and leaves the steering to the
	/// coroutine. Input stays blocked after the coroutine ends.
	/// </summary>
	public void moveToCenterCamPos() {
		_heroDir = new Vector2 (0, 0);
		_checkHeroDir ();
		_isAllowed = false;
		StartCoroutine (_moveToCenterCamPos ());
	}

	/// <summary>
	/// Every 0.01 s the velocity is set to the camera's velocity plus or minus the walk (or ride)
	/// speed, until the character is within 0.1 of the camera's middle. For example, 2 units right
	/// of center with the camera at 16 and speed 8 gives 8, closing the gap at 8 per second. At the
	/// end it matches the camera speed exactly.
	/// </summary>
	private IEnumerator _moveToCenterCamPos() {
		while (true) {
			
			float _dist = _character.transform.position.x - CameraManager._instance._getMidPos ().x;

			if (Mathf.Abs(_dist) < 0.1f) {
				break;
			}

			if (_dist > 0) {
				if (_isOnHorse) {
					_rigidCha.velocity = new Vector2 (CameraManager._instance._rigidCam.velocity.x - _moveSpeedOnHorse, 0);
				} else {
					_rigidCha.velocity = new Vector2 (CameraManager._instance._rigidCam.velocity.x - _speed, 0);
				}
			} else if (_dist < 0) {
				if (_isOnHorse) {
					_rigidCha.velocity = new Vector2 (CameraManager._instance._rigidCam.velocity.x + _moveSpeedOnHorse, 0);
				} else {
					_rigidCha.velocity = new Vector2 (CameraManager._instance._rigidCam.velocity.x + _speed, 0);
				}
			}

			yield return new WaitForSeconds (0.01f);

		}
		_rigidCha.velocity = new Vector2 (CameraManager._instance._rigidCam.velocity.x, 0);
	}

	public void passToRight() {
		_isAllowed = false;
		CameraManager._instance._setEnableLeftRight (false);
	}

	/// <summary>
	/// Dismounts and shows body and legs. After 0.2 s an impulse of (-15, 20) throws the character
	/// up and back; after 2 more seconds it walks right at `_speed` with input still blocked, and
	/// the level 2 story moves to step 5.
	/// </summary>
	public void getRideOff() {
		_isOnHorse = false;
		_rigidCha.velocity = new Vector2 (0, 0);
		_changeObject ("sep");
		StartCoroutine (moveForwardToBoss2());
	}

	private IEnumerator moveForwardToBoss2() {
		yield return new WaitForSeconds (0.2f);
		_rigidCha.AddForce (new Vector2 (-15, 20), ForceMode2D.Impulse);
		this._animationPlay (this._legAnimator, "leg_jump");
		this._chaIsOn = "air";

		yield return new WaitForSeconds (2f);
		this._gameManager._audioManager._volumeDown ();
		_rigidCha.velocity = new Vector2 (_speed, 0);
		this._animationPlay (this._bodyAnimator, "body_walk");
		this._animationPlay (this._legAnimator, "leg_walk");
		this._character.transform.localScale = new Vector3 (Mathf.Abs(this._character.transform.localScale.x), 
														this._character.transform.localScale.y, 
														this._character.transform.localScale.z);

		this._isAllowed = false;
		CameraManager._instance._setEnableLeftRight (true);
		CameraManager._instance._canMove = true;
		Level2ScenarioManager._instance.setStoryStep (5);

	}

	/// <summary>
	/// Restarts the walk only when grounded, so a character still in the air after the dismount
	/// leap keeps falling.
	/// </summary>
	public void _checkVelForMoveToBoss2() {
		if (this._chaIsOn == "ground") {
			this._animationPlay (this._bodyAnimator, "body_walk");
			this._animationPlay (this._legAnimator, "leg_walk");
			_rigidCha.velocity = new Vector2 (this._speed, 0);
		}
	}
	#endregion

	#region winning
	/// <summary>
	/// Disabling the trigger object means the character can no longer be hit after winning.
	/// </summary>
	public void _win() {
		_isWin = true;
		_changeObject ("cha");
		this._trigger.SetActive (false);
	}

	/// <summary>
	/// Stops the character and shows the pose; the win screen follows after two seconds.
	/// </summary>
	public void _winPose() {
		_rigidCha.velocity = new Vector2 (0, 0);
		_animationPlay (_chaAnimator, "win_pose");
		StartCoroutine (_displayWinScreen ());
	}

	private IEnumerator _displayWinScreen() {
		yield return new WaitForSeconds (2);
		_gameManager._winGame ();
	}
	#endregion

	#region break safe
	/// <summary>
	/// Turns the hit trigger back on and marks the character as safe.
	/// </summary>
	private void _setSafe() {
		_isSafe = true;
		_trigger.SetActive (true);

		// A guard restarted before the last one ended gets its full time.
		if (_breakSafe != null) {
			StopCoroutine (_breakSafe);
		}
		_breakSafe = StartCoroutine (_setBreakSafe ());
	}

	/// <summary>
	/// After three seconds protection ends and every sprite goes back to opaque white, including
	/// the horse if one exists, since the blink may have stopped half-transparent.
	/// </summary>
	private IEnumerator _setBreakSafe() {
		yield return new WaitForSeconds (3);

		_isSafe = false;
		Color _color = Color.white;
		_color.a = 1;

		_body.GetComponent<tk2dSprite> ().color = _color;
		_leg.GetComponent<tk2dSprite> ().color = _color;
		_cha.GetComponent<tk2dSprite> ().color = _color;
		if (_horse) {
			_horse.GetComponent<tk2dSprite> ().color = _color;
		}
	}

	/// <summary>
	/// Counter values 0 to 4 give alpha 0.5 and 5 to 9 give full alpha. At 10 the counter resets
	/// and that frame stays opaque, so the sprites blink about every five frames. The horse sprite
	/// is not blinked.
	/// </summary>
	private void _safeAnimation() {
		if (_isSafe) {
			Color _color = Color.white;
			int _num = 5;
			if (_safeCounter < _num) {
				_color.a = 0.5f;
			} else if (_safeCounter < _num * 2) {
				_color.a = 1;
			} else {
				_safeCounter = 0;
			}

			if (_body) {
				_body.GetComponent<tk2dSprite> ().color = _color;
			}

			if (_leg) {
				_leg.GetComponent<tk2dSprite> ().color = _color;
			}

			if (_cha) {	
				_cha.GetComponent<tk2dSprite> ().color = _color;
			}

			_safeCounter++;
		}

		// While a living rider is safe its horse foot passes through wood colliders; when safety
		// ends the same call turns those collisions back on.
		if (_isOnHorse && !_isDead) {
			_ignoreFootWithWood (_isSafe);
		}
	}
	#endregion

	#region _heroDir
	/// <summary>
	/// Re-evaluates only when the value actually changes, so a held input does not restart
	/// animations each time it is reported.
	/// </summary>
	public void _setHeroDir(string _xy, float _val) {
		if (_xy == "x" && _heroDir.x != _val) {
			_heroDir.x = _val;
			_checkHeroDir ();
		}
		if (_xy == "y" && _heroDir.y != _val) {
			_heroDir.y = _val;
			_checkHeroDir ();
		}
	}

	/// <summary>
	/// The x component chooses facing right, idle or facing left; y is passed on as the aim.
	/// </summary>
	public void _checkHeroDir() {		
		if (_heroDir.x == 1) {
			_forwardAction (_heroDir.y, true);
		} else if (_heroDir.x == 0) {
			_idleAction (_heroDir.y);
		} else if (_heroDir.x == -1) {
			_forwardAction (_heroDir.y, false);
		}
	}
	#endregion

	#region changeObject

	/// <summary>
	/// "cha" shows the single whole-body sprite, "sep" shows separate body and legs, and
	/// "stand"/"sit" switch which hit trigger is live. "horse_sep" and "horse_cha" are the riding
	/// versions of these. The horse parts are optional except in the two horse modes.
	/// </summary>
	private void _changeObject(string _val) {
		if (_gameManager._isGameOver) {
			return;
		}

		if (_val == "cha") {
			_cha.SetActive (true);
			_leg.SetActive (false);
			_body.SetActive (false);
			if (_horse) {
				_horse.SetActive (false);
			}

			_foot.SetActive (true);
			if (_horseFoot) {
				_horseFoot.SetActive (false);
			}
		} else if (_val == "sep") {
			_cha.SetActive (false);
			_leg.SetActive (true);
			_body.SetActive (true);
			if (_horse) {
				_horse.SetActive (false);
			}

			_foot.SetActive (true);
			if (_horseFoot) {
				_horseFoot.SetActive (false);
			}
		} else if (_val == "stand") {
			_standTrigger.SetActive (true);
			_sitTrigger.SetActive (false);
			if (_bodyWhenHorseTrigger) {
				_bodyWhenHorseTrigger.SetActive (false);
			}
		} else if (_val == "sit") {
			_sitTrigger.SetActive (true);
			_standTrigger.SetActive (false);
			if (_bodyWhenHorseTrigger) {
				_bodyWhenHorseTrigger.SetActive (false);
			}
		} else if (_val == "horse_sep") {
			_body.SetActive (true);
			_horse.SetActive (true);

			_cha.SetActive (false);
			_leg.SetActive (false);

			_foot.SetActive (false);
			_horseFoot.SetActive (true);
			_bodyWhenHorseTrigger.SetActive (true);

			_sitTrigger.SetActive (false);
			_standTrigger.SetActive (false);
		} else if (_val == "horse_cha") {
			_cha.SetActive (true);
			_leg.SetActive (false);
			_body.SetActive (false);
			_horse.SetActive (false);

			_foot.SetActive (false);
			_horseFoot.SetActive (true);
		}
	}
	#endregion

	#region _animationPlay
	/// <summary>
	/// When `_val` is false the clip is started and then stopped, so the sprite holds that aim pose
	/// until `_shoot` resumes it with the parameterless overload. A null animator is ignored.
	/// </summary>
	private void _animationPlay(tk2dSpriteAnimator __animator, string _str, bool _val = true) {
		if (__animator != null) {
			__animator.Play (_str);

			if (!_val) {
				__animator.Stop ();
			}
		}
	}

	private void _animationPlay(tk2dSpriteAnimator __animator) {
		if (__animator != null) {
			__animator.Play ();
		}
	}

	private void _animationStop(tk2dSpriteAnimator __animator) {
		if (__animator != null) {
			__animator.Stop ();
		}
	}
	#endregion

	#region _idleAction
	/// <summary>
	/// `_val` is the vertical aim. Aiming up on solid footing next to a door enters it and returns
	/// before any velocity change. Aiming down on ground, cow or bridge crouches and stops the
	/// character.
	/// </summary>
	private void _idleAction(float _val) {
		if (!_isOnHorse) {
			_changeObject ("stand");
		}

		if (_val == 1) {
			if (_isOnHorse) {
				_animationPlay (_bodyAnimator, "body_shoot_upward_" + _weapon, false);
				if (_chaIsOn != "air") {
					_animationPlay (_horseAnimator, "horse_run");
				}
			} else {
				_changeObject ("cha");
				if (_chaIsOn == "air") {
					if (!_isJumpToShelf) {
						_animationPlay (_chaAnimator, "jump_shoot_upward_" + _weapon, false);
					}
				} else {
					if (_isCanEnterDoor) {
						_enterDoor ();
						return;
					}
					_animationPlay (_chaAnimator, "stand_shoot_upward_" + _weapon, false);					
				}
				_animationPlay (_legAnimator, "leg_idle");
			}
		} else if (_val == 0) {
			if (!_isOnHorse) {
				_changeObject ("sep");
				_animationPlay (_legAnimator, "leg_idle");
			} else {
				if (_chaIsOn != "air") {
					_animationPlay (_horseAnimator, "horse_run");
				}
			}
			_animationPlay (_bodyAnimator, "body_shoot_forward_" + _weapon, false);
		} else if (_val == -1) {
			if (_isOnHorse) {
				_animationPlay (_bodyAnimator, "body_shoot_downward_" + _weapon, false);
				if (_chaIsOn != "air") {
					_animationPlay (_horseAnimator, "horse_run");
				}
			} else {
				_changeObject ("cha");
				if (_chaIsOn == "ground" || _chaIsOn == "cow" || _chaIsOn == "bridge") {
					_changeObject ("sit");
					_animationPlay (_chaAnimator, "sit_shoot_ground_" + _weapon, false);
					_rigidCha.velocity = new Vector2 (0, 0);
				} else if (_chaIsOn == "air") {
					_animationPlay (_chaAnimator, "jump_shoot_downward_" + _weapon, false);
				} else if (_chaIsOn == "shelf") {
					_changeObject ("sit");
					_changeObject ("cha");
					_animationPlay (_chaAnimator, "sit_shoot_downward_roof_" + _weapon, false);
				}
				_animationPlay (_legAnimator, "leg_idle");
			}
		}

		//idle animation
		if (_chaIsOn == "air") {
			_animationPlay (_legAnimator, "leg_jump");
		} else if (_chaIsOn == "cow") {
			_rigidCha.velocity = _cowRigid.velocity;
		} else {
			if (!_isOnHorse) {
				_rigidCha.velocity = new Vector2 (0, 0);
			} else {
				_rigidCha.velocity = new Vector2 (_horseSpeed, 0);
			}
		}

		_isForwardCha = false;
	}
	#endregion

	#region _forwardAction
	/// <summary>
	/// Only a character on foot is flipped to face the input; a rider always faces right and only
	/// its aim animation changes.
	/// </summary>
	private void _forwardAction(float _val, bool isForward) {
		if (!_isOnHorse) {
			if (isForward) {
				_character.transform.localScale = new Vector3 (Mathf.Abs(_character.transform.localScale.x), 
																		_character.transform.localScale.y, _character.transform.localScale.z);
			}
			else { 
				_character.transform.localScale = new Vector3 (-Mathf.Abs(_character.transform.localScale.x), 
																		_character.transform.localScale.y, _character.transform.localScale.z);
			}
			_changeObject ("stand");
		}

		// Aiming diagonally up on the move: on a cow the whole-body run plays, otherwise the body
		// takes the up-forward pose and holds it.
		if (_val == 1) {
			if (_chaIsOn == "cow") {
				_changeObject ("cha");
				_animationPlay (_chaAnimator, "run");
			} else {
				if (!_isOnHorse) {
					_changeObject ("sep");
					_animationPlay (_bodyAnimator, "body_shoot_upforward_" + _weapon);
				} else {
					if (isForward) {
						_animationPlay (_bodyAnimator, "body_shoot_upforward_" + _weapon);
					} else {
						_animationPlay (_bodyAnimator, "body_shoot_upbackward_" + _weapon);
					}
				}
				// Stopping right after Play freezes the clip on its pose until a shot resumes it.
				_animationStop (_bodyAnimator);
			}

		} else if (_val == 0) {
			_isForwardCha = true;
			if (_chaIsOn == "cow") {
				_changeObject ("cha");
				_animationPlay (_chaAnimator, "run");
				if (isForward) {
					// Cow speeds are added to the cow's own velocity. With `_speed` 8, forward
					// gives 24 plus the cow's x and backward gives -8 plus it; the cow's y is
					// added as well.
					_rigidCha.velocity = new Vector2 (_speed * 3, _rigidCha.velocity.y);
				} else {
					_rigidCha.velocity = new Vector2 (-_speed, _rigidCha.velocity.y);
				}
				_rigidCha.velocity = _cowRigid.velocity + _rigidCha.velocity;
			} else if (_chaIsOn == "bridge") {
				_changeObject ("sep");
				_animationPlay (_legAnimator, "leg_walk");
				_animationPlay (_bodyAnimator, "body_shoot_forward_" + _weapon, false);

				if (isForward) {
					_rigidCha.velocity = new Vector2 (_speed, _rigidCha.velocity.y);
				} else {
					_rigidCha.velocity = new Vector2 (-_speed, _rigidCha.velocity.y);
				}
			} else {
				if (!_isOnHorse) {
					_changeObject ("sep");
					_animationPlay (_legAnimator, "leg_walk");
					_animationPlay (_bodyAnimator, "body_shoot_forward_" + _weapon);
				} else {
					if (isForward) {
						_animationPlay (_bodyAnimator, "body_shoot_forward_" + _weapon);
					} else {
						_animationPlay (_bodyAnimator, "body_shoot_backward_" + _weapon);
					}
				}
				_animationStop (_bodyAnimator);


				if (isForward) {
					_rigidCha.velocity = new Vector2 (_speed , _rigidCha.velocity.y);
				} else {
					_rigidCha.velocity = new Vector2 (-_speed, _rigidCha.velocity.y);
				}
			}
		} else if (_val == -1) {
			// Aiming diagonally down uses the body pose when the whole-body sprite is hidden or
			// the character is airborne, and the crouching roof pose when it is on a shelf.
			if (!_cha.activeSelf || _chaIsOn == "air") {
				if (!_isOnHorse) {
					_changeObject ("sep");
				}
				_animationPlay (_bodyAnimator, "body_shoot_downforward_" + _weapon, false);
			} else if (_cha.activeSelf && _chaIsOn == "shelf") {
				_animationPlay (_chaAnimator, "sit_shoot_downforward_roof_" + _weapon, false);
			}

			if (_isOnHorse) {
				if (isForward) {
					_animationPlay (_bodyAnimator, "body_shoot_downforward_" + _weapon);
				} else {
					_animationPlay (_bodyAnimator, "body_shoot_downbackward_" + _weapon);
				}
				_animationStop (_bodyAnimator);
			}
		}

		//forward animation
		if (_chaIsOn == "air") {
			_legAnimator.Play ("leg_jump");
			if (isForward) {
				_rigidCha.velocity = new Vector2 (_speed, _rigidCha.velocity.y);
			} else {
				_rigidCha.velocity = new Vector2 (-_speed, _rigidCha.velocity.y);
			}

		} else if (_chaIsOn == "ground" || _chaIsOn == "shelf") {
			// The leg clip follows the current x velocity. An up-aim step on the ground sets no
			// velocity, so legs keep walking only if the character was already moving.
			if (_rigidCha.velocity.x == 0) {
				_animationPlay (_legAnimator, "leg_idle");
			} else {
				_animationPlay (_legAnimator, "leg_walk");
			}
		} else if (_chaIsOn == "bridge") {
			if (!_isForwardCha) {
				_animationPlay (_legAnimator, "leg_idle");
			} else {
				_animationPlay (_legAnimator, "leg_walk");
			}
		}

		// Riding velocity is applied last and overrides the walking speeds set above: 21 forward
		// and 11 backward.
		if (_isOnHorse ) {
			if (isForward) {
				_rigidCha.velocity = new Vector2(_moveSpeedOnHorse + _horseSpeed, _rigidCha.velocity.y);
			} else {
				_rigidCha.velocity = new Vector2(_horseSpeed - _moveSpeedOnHorse, _rigidCha.velocity.y);
			}
			if (_chaIsOn == "ground") {
				_animationPlay (_horseAnimator, "horse_run");
			}
		}
	}
	#endregion

	#region _checkBridge
	/// <summary>
	/// While walking on a bridge, x velocity is set again every frame to `_speed` times the facing.
	/// When aiming down this happens only while the body sprite is shown.
	/// </summary>
	private void _checkBridge() {
		if (_chaIsOn == "bridge" && _isForwardCha && Mathf.Abs(_heroDir.x) == 1) {
			if (_heroDir.y == -1 && _body.activeSelf) {
				if (_rigidCha != null) {
					_rigidCha.velocity = new Vector2 (_speed * _heroDir.x, _rigidCha.velocity.y);
				}
			} else if (_heroDir.y == 0 || _heroDir.y == 1) {
				if (_rigidCha != null) {
					_rigidCha.velocity = new Vector2 (_speed * _heroDir.x, _rigidCha.velocity.y);
				}
			}
		}
	}
	#endregion

	#region _dieFromCow
	/// <summary>
	/// Viewport (0.5, 1) is the top center of the camera view, so the next spawn drops in from
	/// above. The start point keeps its own z.
	/// </summary>
	public void _setStartPosToCenter() {
		Vector3 pos = _gameManager._cameraManager._mainCam.ViewportToWorldPoint (new Vector3 (0.5f, 1, 0));
		pos.z = _gameManager._startPos.transform.position.z;

		_gameManager._startPos.transform.position = pos; 
	}

	/// <summary>
	/// Respawns at once from the top center with no death animation, but still costs a life.
	/// </summary>
	public void _dieFromCow() {
		_setStartPosToCenter();
		Destroy (_character);

		_chaIsOn = "air";

		_lifeCheck ();
		_init();
		_isDead = false;
	}
	#endregion

	#region die
	/// <summary>
	/// Ignored while invulnerable. A rider goes to the horse death; a character on foot starts the
	/// three-step death.
	/// </summary>
	public void _die(Vector2 _dir) {
		if (!_isSafe) {
			if (_isOnHorse) {
				_dieFromHorse ();
			} else {

				// Dying on a shelf makes the foot ignore every shelf collider so the body can fall
				// through it.
				if (_chaIsOn == "shelf") {
					_chaIsOn = "air";
					Collider2D[] _foots = _shelf.GetComponents<Collider2D> ();
					foreach (Collider2D colFoot in _foots) {
						Physics2D.IgnoreCollision (_foot.GetComponent<Collider2D> (), colFoot);
					}
				}

				if (_chaIsOn == "bridge") {
					_isDeadFromBridge = true;
				}

				_isDieStepState = 1;

				_isDead = true;

				_changeObject ("cha");

				StartCoroutine (_dieStep1 (_dir));

				// Moves the start point to the place of death so the respawn happens there.
				_gameManager._startPos.transform.position = _character.transform.position;

				_gameManager._audioManager._playHeroDieAudio ();
			}
		}
	}

	/// <summary>
	/// The horse is detached and given its own Rigidbody2D, box collider and layer 8, so it falls
	/// on its own with the same gravity. The next ground landing moves the death to step 2.
	/// </summary>
	private void _dieFromHorse() {
		_isDieStepState = 1;

		_isDead = true;

		_horse.transform.parent = null;
		Rigidbody2D _horseRigid = _horse.AddComponent<Rigidbody2D> ();
		_horseRigid.gravityScale = _rigidCha.gravityScale;
		_horse.AddComponent<BoxCollider2D> ();
		_horse.layer = 8;

		_animationPlay (_horseAnimator, "horse_dead");
		_animationPlay (_bodyAnimator, "body_horse_die_step1");

		this._ignoreFootWithWood (true);

		CameraManager._instance._setEnableLeftRight (false);
	}

	/// <summary>
	/// Called from `_landOnGround` while the state is 1; after the step 2 clip the character is
	/// removed two seconds later.
	/// </summary>
	private void _dieFromHorse_step1() {
		_isDieStepState = 2;
		this._animationPlay (this._bodyAnimator, "body_horse_die_step2");

		StartCoroutine (_deleteObject ());
	}

	private void _lifeCheck() {
		_lifeCount --;
		if (_lifeCount < 0) {
			_gameManager._gameOver ();
		} else {
			_gameManager._gameplayUIManager._reduceLife ();
		}
	}

	/// <summary>
	/// Shows the hit frame for 0.3 s before the bounce.
	/// </summary>
	private IEnumerator _dieStep1(Vector2 _dir) {
		_animationPlay (_chaAnimator, "die_step1");

		yield return new WaitForSeconds (0.3f);

		_dieStep2 (_dir);
	}

	/// <summary>
	/// Gravity is restored here because a death on a bridge starts with zero gravity. The impulse
	/// pushes `_dir.x` sideways and 5 upward.
	/// </summary>
	private void _dieStep2(Vector2 _dir) {
		_isDieStepState = 2;
		_animationPlay (_chaAnimator, "die_step2");
		_rigidCha.gravityScale = _gravity;
		_rigidCha.AddForce(new Vector2(_dir.x ,_deadBounceForce) , ForceMode2D.Impulse);
	}

	/// <summary>
	/// Reached when a bouncing body lands. The Rigidbody2D is destroyed so the corpse stays where
	/// it fell.
	/// </summary>
	private void _dieStep3() {
		_isDieStepState = 3;
		_animationPlay (_chaAnimator, "die_step3");
		_rigidCha.velocity = new Vector2 (0, 0);

		Destroy (_rigidCha);
		StartCoroutine (_deleteObject ());
	}

	/// <summary>
	/// After two seconds the clone is destroyed and a life is charged. `_isDead` is cleared only
	/// after `_init`, so the respawn still takes its "just died" branch.
	/// </summary>
	private IEnumerator _deleteObject() {
		yield return new WaitForSeconds (2);

		Destroy (_character);
		Destroy (_chaAnimator);
		if (_isOnHorse) {
			Destroy (_horse);
		}

		_lifeCheck ();
		_init ();
		_isDead = false;
	}
	#endregion

	#region moveForwardToBoss
	/// <summary>
	/// Walks right at the given speed with input blocked and the music lowered.
	/// </summary>
	public void _moveForwardToBoss(float _vel) {
		AudioManager._instance._volumeDown ();
		_rigidCha.velocity = new Vector2 (_vel, 0);
		_animationPlay (_bodyAnimator, "body_walk");
		_animationPlay (_legAnimator, "leg_walk");

		_isAllowed = false;
	}

	/// <summary>
	/// Restores the music volume and stops the character in whole-body form; levels 1 and 2 also
	/// turn it to face away.
	/// </summary>
	public void _stopOnBoss() {
		_gameManager._audioManager._volumeUp ();
		_gameManager._audioManager._playBeforeBoss();
		_changeObject ("cha");
		_rigidCha.velocity = new Vector2 (0, 0);
		if (OwnPrefabs._curLevel == 1 ||
			OwnPrefabs._curLevel == 2) {
			_animationPlay (_chaAnimator, "stand_back");
		}
	}
	#endregion

	#region _isAllowed
	public void _setAllowed(bool _val) {
		_isAllowed = _val;
	}

	public bool _getAllowed() {
		return _isAllowed;
	}

	/// <summary>
	/// Level 2 opening: horse idle for one second, run-start clip for three, then the horse and
	/// rider split and ride at 16 while the background and cart start. Input is released at the
	/// end.
	/// </summary>
	public void _funcForStartLevel2() {
		_setAllowed (false);

		_changeObject ("horse_cha");
		_animationPlay (_chaAnimator, "horse_idle");

		StartCoroutine (_enumForStartLevel2());
	}

	private IEnumerator _enumForStartLevel2() {
		yield return new WaitForSeconds (1);

		_animationPlay (_chaAnimator, "horse_run_start");

		yield return new WaitForSeconds (3);

		_changeObject ("horse_sep");
		_animationPlay (_horseAnimator, "horse_run");

		_rigidCha.velocity = new Vector2 (_horseSpeed, 0);
		_gameManager._level2scenarioManager._flowBG ();
		_gameManager._level2scenarioManager._startCart ();
		_setAllowed (true);
	}

	public void _ainf_horseIdle() {
		_changeObject ("horse_cha");
		_animationPlay (_horseAnimator, "horse_idle");
	}

	#endregion

	#region enterDoor
	/// <summary>
	/// Faces the door, shows the entering clip and turns gravity off. From here on, `_moveToDoor`
	/// moves the character each frame.
	/// </summary>
	private void _enterDoor() {
		_changeObject ("stand");
		_changeObject ("cha");

		_trigger.SetActive (false);
		_isInDoor = true;
		if (_character.transform.position.x < _doorPos.x) {
			_character.transform.localScale = new Vector3 (Mathf.Abs(_character.transform.localScale.x), 
															_character.transform.localScale.y, _character.transform.localScale.z);
		} else {
			_character.transform.localScale = new Vector3 (-Mathf.Abs(_character.transform.localScale.x), 
															_character.transform.localScale.y, _character.transform.localScale.z);
		}

		_animationPlay (_chaAnimator, "enter_house");

		_rigidCha.gravityScale = 0;
		_rigidCha.velocity = new Vector2 (0, 0);
	}

	/// <summary>
	/// Each frame the character moves `Time.deltaTime * 3` of the remaining distance, which is
	/// about 5% at 60 fps. Within 0.1 of the door it asks the door to close. This happens only
	/// while the door collider is enabled and the door's `_isInPlayer` is false.
	/// </summary>
	private void _moveToDoor() {
		if (_isInDoor) {
			Door _doorScr = _curDoor.GetComponent<Door> ();
			if (!_doorScr._isInPlayer && _curDoor.GetComponent<BoxCollider2D> ().enabled) {
				float _distance = Vector2.Distance (_character.transform.position, _doorPos);
				if (_distance < 0.1f) {
					_doorScr._closeDoor ();
				} else {
					_character.transform.position = Vector3.Lerp (_character.transform.position, _doorPos, Time.deltaTime * 3);
				}
			}
		}
	}
	/// <summary>
	/// True only plays the shy clip. False releases the character in the air with gravity and a
	/// fresh invulnerability period.
	/// </summary>
	public void _openDoorForCha(bool _val) {
		if (_val) {
			_animationPlay (_chaAnimator, "shyness");
		} else {
			_isCanEnterDoor = false;
			_chaIsOn = "air";

			_checkHeroDir ();

			_isInDoor = false;
			_rigidCha.gravityScale = _gravity;
			_setSafe ();
		}
	}
	#endregion

	#region _switchForcedToCow
	public Vector2 _getVel() {
		return _rigidCha.velocity;
	}

	public float getHorseSpeed() {
		return _horseSpeed;
	}
	#endregion

	#region _changeWeapon
	/// <summary>
	/// Any type other than 1 or 2 keeps the current weapon.
	/// </summary>
	public void _changeWeapon(int _type) {
		if (_type == 1) {
			_weapon = "w1";
		} else if (_type == 2) {
			_weapon = "w2";
		}
	}
	#endregion

	#region shootBullet
	/// <summary>
	/// Shots are refused while dead, jumping onto or off a shelf, inside a door, blocked or after
	/// winning. The shared count is spent once per call, even when "w2" creates two bullets.
	/// </summary>
	public void _shoot() {
		if (_isDead || _isJumpDownFromShelf || _isJumpToShelf || _isInDoor || !_isAllowed || _isWin) {
			return;
		}

		if (OwnPrefabs._countHeroBullet < 1) {
			return;
		}

		OwnPrefabs._countHeroBullet --;
		// On a cow the sprite is chosen from the current input, held poses are resumed, and the
		// character keeps matching the cow's velocity.
		if (_chaIsOn == "cow") {
			if (_isForwardCha) {
				_changeObject ("sep");
			} else if (_heroDir.x == 0) {
				if (Mathf.Abs (_heroDir.y) == 1) {
					_changeObject ("cha");
				} else if (_heroDir.y == 0) {
					_changeObject ("sep");
					_animationPlay (_bodyAnimator, "body_shoot_forward_"+_weapon);
				}
			}
			_animationPlay (_chaAnimator);
			_animationPlay (_bodyAnimator);
			_animationPlay (_legAnimator, "leg_idle");
			_rigidCha.velocity = _cowRigid.velocity;
		} else if (_heroDir.y == 0 && _body.activeSelf) {
			if (!_isOnHorse) {
				_changeObject ("sep");
				_animationPlay (_bodyAnimator, "body_shoot_forward_"+_weapon);
			} else {
				if (_heroDir.x == 1 || _heroDir.x == 0) {
					_animationPlay (_bodyAnimator, "body_shoot_forward_" + _weapon);
				} else {
					_animationPlay (_bodyAnimator, "body_shoot_backward_" + _weapon);
				}
			}
		} else {
			if (!_isOnHorse) {
				_animationPlay (_chaAnimator);
			}
			_animationPlay (_bodyAnimator);

		}

		_shootBullet ();
	}

	/// <summary>
	/// When both sprites are active the whole-body fire points win. When neither is active, the
	/// points from the previous shot are used again.
	/// </summary>
	private void _shootBullet() {
		if (_body.activeSelf) {
			_tempPos1 = _pos1;
			_tempPos2 = _pos2;
		} 

		if (_cha.activeSelf) {
			_tempPos1 = _posCha1;
			_tempPos2 = _posCha2;
		}

		if (_weapon == "w1") {
			_createBullet (_tempPos1);
		} else if (_weapon == "w2") {
			_createBullet (_tempPos1);
			_createBullet (_tempPos2);
		}
	}

	/// <summary>
	/// The bullet prefab's first child carries the sprite and the HeroBullet script.
	/// </summary>
	private void _createBullet(GameObject _tPos) {
		GameObject _tempHeroBullet = Instantiate (_heroBullet);
		tk2dSprite _tempSprite = _tempHeroBullet.transform.GetChild(0).GetComponent<tk2dSprite>();
		HeroBullet heroScr = _tempHeroBullet.transform.GetChild (0).GetComponent<HeroBullet> ();
		
		if (_isNiceBullet) {
			_tempSprite.SetSprite("bp1");
		} else {
			_tempSprite.SetSprite("bg1");
		}	

		// Levels 2 and 3 triple the bullet size, and the speed change to 25 remains on the field.
		if (OwnPrefabs._curLevel == 2 || OwnPrefabs._curLevel == 3) {
			_tempHeroBullet.transform.localScale = new Vector2 (3, 3);
			_bulletSpeed = 25;
		}

		_tempHeroBullet.transform.position = _tPos.transform.position;	
		// The bullet flies along the fire point's right vector. For a character facing left
		// (negative x scale) the x direction and the bullet's scale are mirrored. A rider's
		// bullets move at 50.
		heroScr._dir = _tPos.transform.right;
		_tempHeroBullet.transform.GetChild (0).rotation = _tPos.transform.localRotation;

		if (_character.transform.localScale.x < 0) {		
			heroScr._dir.x = -heroScr._dir.x;
			_tempHeroBullet.transform.localScale = new Vector3(-_tempHeroBullet.transform.localScale.x,
																		_tempHeroBullet.transform.localScale.y,
																		_tempHeroBullet.transform.localScale.z);
		}
		if (_isOnHorse) {
			heroScr._speed = _bulletSpeedOnHorse;
		} else {
			heroScr._speed = _bulletSpeed;
		}

		heroScr.fire ();
	}
	#endregion

	#region jump
	/// <summary>
	/// Up with no horizontal input, on ground or a cow with a shelf assigned, jumps onto the shelf.
	/// Down with no horizontal input on a shelf drops through it. Any other jump needs non-air
	/// footing, and the surface becomes "air" at once so a second press does nothing until a
	/// landing.
	/// </summary>
	public void _jump() {
		if (_isInDoor || _isDead || _isJumpDownFromShelf || !_isAllowed || _isWin) {
			return;
		}

		if (_heroDir == new Vector2 (0, 1)) {
			if (_chaIsOn == "ground" || _chaIsOn == "cow") {
				if (_shelf) {
					_jumpToShelf ();
					return;
				}
			}
		} else if (_heroDir == new Vector2 (0, -1) && _chaIsOn == "shelf") {
			_jumpDownFromShelf ();
			return;
		}

		if (_chaIsOn != "air") {
			_chaIsOn = "air";
			if (!_isOnHorse) {
				_rigidCha.AddForce (new Vector2 (0, _jumpForce), ForceMode2D.Impulse);	
				_checkHeroDir();
			} else {
				_rigidCha.AddForce (new Vector2 (0, _jumpHorseForce), ForceMode2D.Impulse);	
				_animationPlay (_horseAnimator, "horse_jump");
			}
		}
	}

	/// <summary>
	/// The foot stops colliding with every shelf collider, a small 7 upward hop starts the drop,
	/// and the shelf is drawn in front of the character again after 0.1 s.
	/// </summary>
	public void _jumpDownFromShelf() {
		_isJumpDownFromShelf = true;
		_changeObject ("cha");
		_animationPlay (_chaAnimator, "jump_downward");
		foreach (Collider2D colShelf in _shelf.GetComponents<Collider2D>()) {
			_ignoreFootWithShelf (colShelf, true);
		}
		_rigidCha.AddForce (new Vector2 (0, 7), ForceMode2D.Impulse);
		StartCoroutine (_changeShelfSortingLayer (false));
	}

	/// <summary>
	/// First half of the shelf climb; `_jumpToShelf2` continues it when given the shelf collider
	/// the character touched.
	/// </summary>
	private void _jumpToShelf() {
		_isJumpToShelf = true;
		_changeObject ("cha");
		_animationPlay (_chaAnimator, "jump_upward_step1");

		_rigidCha.AddForce (new Vector2 (0, _jumpForceShelf), ForceMode2D.Impulse);
	}

	/// <summary>
	/// Clears velocity so the second impulse always has the same height, then lets the foot pass up
	/// through that collider. The shelf is drawn behind the character after 0.5 s.
	/// </summary>
	public void _jumpToShelf2(Collider2D other) {
		_animationPlay (_chaAnimator, "jump_upward_step2");
		_rigidCha.velocity = new Vector2 (0, 0);
		_rigidCha.AddForce (new Vector2 (0, _jumpForce), ForceMode2D.Impulse);
		_ignoreFootWithShelf (other, true);
		StartCoroutine (_changeShelfSortingLayer (true));
	}

	/// <summary>
	/// True puts the shelf on the "after_cha" sorting layer, false on "before_cha"; a shelf without
	/// a SpriteRenderer is left unchanged.
	/// </summary>
	public void _OutInOfShelf(bool _val) {
		SpriteRenderer _shelfRender = _shelf.GetComponent<SpriteRenderer> ();
		if (_shelfRender) {
			if (_val) {
				_shelfRender.sortingLayerName = "after_cha";
			} else {
				_shelfRender.sortingLayerName = "before_cha";
			}
		}

	}

	private IEnumerator _changeShelfSortingLayer(bool _val) {
		SpriteRenderer _shelfRender = _shelf.GetComponent<SpriteRenderer> ();
		if (_shelfRender) {
			if (_val) {
				yield return new WaitForSeconds (0.5f);
			} else {
				yield return new WaitForSeconds (0.1f);
			}
			_OutInOfShelf (_val);
		}

		yield return null;
	}

	/// <summary>
	/// `_yn` true makes the foot pass through the collider, false makes it collide again.
	/// </summary>
	public void _ignoreFootWithShelf(Collider2D other, bool _yn) {
		Physics2D.IgnoreCollision (_foot.GetComponent<Collider2D> (), other, _yn);
	}

	/// <summary>
	/// Uses the collider on child index 1 of each object tagged "wood".
	/// </summary>
	public void _ignoreFootWithWood(bool _yn) {
		GameObject[] _listWood = GameObject.FindGameObjectsWithTag ("wood");
		for (int i = 0; i < _listWood.Length; i++) {
			Physics2D.IgnoreCollision (_horseFoot.GetComponent<Collider2D> (), _listWood[i].transform.GetChild(1).gameObject.GetComponent<Collider2D>(), _yn);
		}
	}
	#endregion

	#region landOn--------------------------------------------------------------------------------------

	#region landOnGround
	/// <summary>
	/// Both first branches mark the character as grounded and reapply input unless it is dead. The
	/// blocked branch also forces the idle leg clip, and only the allowed branch ends a shelf drop.
	/// </summary>
	public void _landOnGround() {
		if (_chaIsOn != "ground" && _isAllowed && !_isWin) {
			if (_isJumpDownFromShelf) {
				_isJumpDownFromShelf = false;
			}

			_chaIsOn = "ground";

			if (!_isDead) {
				_checkHeroDir ();
			}
		} else if (_chaIsOn != "ground" && !_isAllowed && !_isWin) {
			_chaIsOn = "ground";
			_animationPlay (_legAnimator, "leg_idle");

			if (!_isDead) {
				_checkHeroDir ();
			}
		}

		// A landing after winning switches to the whole-body sprite, stops the character and holds
		// the first "stand_back" frame.
		if (_chaIsOn != "ground" && _isWin) {
			_changeObject ("cha");
			_chaIsOn = "ground";
			_rigidCha.velocity = new Vector2 (0, 0);
			_animationPlay (_chaAnimator, "stand_back", false);
		}

		//Dead
		if (_isOnHorse) {
			if (_isDead && _isDieStepState == 1) {
				_dieFromHorse_step1 ();
			}
		} else {
			if (_isDead && _isDieStepState == 2) {
				_dieStep3();
			}
		}


	}
	#endregion

	#region landOnBridge
	/// <summary>
	/// A bridge holds the character with zero gravity and zero velocity; `_checkBridge` then
	/// supplies the walking speed.
	/// </summary>
	public void _landOnBridge() {
		if (_chaIsOn != "bridge" && _isAllowed && !_isWin && !_isDead) {
			_chaIsOn = "bridge";
			_rigidCha.gravityScale = 0;
			_rigidCha.velocity = new Vector2 (0, 0);
			_checkHeroDir ();
		} 

		//Dead
		if (_isDead) {
			_rigidCha.velocity = new Vector2 (0, 0);
			if (_isDieStepState == 2) {
				_dieStep3 ();
				_rigidCha.gravityScale = 0;
			}
		}
	}

	/// <summary>
	/// Leaving a bridge restores gravity so the character falls.
	/// </summary>
	public void _outBridge() {
	 	_chaIsOn = "air";
		_rigidCha.gravityScale = _gravity;
	}
	#endregion

	#region landOnCow
	/// <summary>
	/// Stores the cow's body so idle, walk and shot velocities can follow it.
	/// </summary>
	public void _landOnCow(Rigidbody2D _other) {
		if (_isJumpDownFromShelf) {
			_isJumpDownFromShelf = false;
		}

		_chaIsOn = "cow";

		_cowRigid = _other;
		_checkHeroDir ();
	}
	#endregion

	#region landOnShelf
	/// <summary>
	/// Ends both shelf jump modes and reapplies input unless dead.
	/// </summary>
	public void _landOnShelf() {
		if (_isJumpDownFromShelf) {
			_isJumpDownFromShelf = false;
		}

		_chaIsOn = "shelf";

		_isJumpToShelf = false;

		if (!_isDead) {
			_checkHeroDir ();
		}
	}

	/// <summary>
	/// Leaving the shelf is ignored during a deliberate drop or inside a door, because those set
	/// their own state.
	/// </summary>
	public void _exitFromShelf() {
		if (!_isJumpDownFromShelf && !_isInDoor) {
			_chaIsOn = "air";
			_checkHeroDir ();
		}
	}
	#endregion
	#endregion
}
