/*
 * Turns touch input into commands for the character. Each frame, while the character is alive,
 * idle and allowed to act, the ETCInput horizontal and vertical axes set the hero's x and y
 * directions to 1, -1 or 0. UI callbacks handle the jump, a single shot, and held auto-fire.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {


	public GameManager _gameManager;
	public CharacterManager _chaManager;

	private int _countBulletDelay = 0;
	/// <summary>
	/// Number of calls counted between auto-fire shots, used by _shootBtnPressed.
	/// </summary>
	private int _period = 10;

	void Start () {
		_chaManager = _gameManager._characterManager;
	}

	// Update is called once per frame
	void Update () {

		if(!_chaManager._isDead
			&& !_chaManager._isJumpToShelf
			&& !_chaManager._isJumpDownFromShelf
			&& !_chaManager._isInDoor
			&& _chaManager._getAllowed()
			&& !_chaManager._isWin
		   ){
			_checkInput ();
		}
	}

	public void _checkInput(){

		// horizontal
		if(ETCInput.GetAxisPressedRight("Horizontal")){
			_gameManager._characterManager._setHeroDir("x", 1);
		}else if(ETCInput.GetAxisPressedLeft("Horizontal")){
			_gameManager._characterManager._setHeroDir("x", -1);
		}else{
			_gameManager._characterManager._setHeroDir("x", 0);
		}

		// vertical
		if(ETCInput.GetAxisPressedUp("Vertical")){
			_gameManager._characterManager._setHeroDir("y", 1);
		}else if(ETCInput.GetAxisPressedDown("Vertical")){
			_gameManager._characterManager._setHeroDir("y", -1);
		}else{
			_gameManager._characterManager._setHeroDir("y", 0);
		}

	}


	/// <summary>
	/// Firing a single shot zeroes the auto-fire counter, so holding the button right afterwards
	/// doesn't fire again at once.
	/// </summary>
	public void _shootButton(){
		_countBulletDelay = 0;
		_gameManager._characterManager._shoot ();
	}
		

	/// <summary>
	/// Counts calls, not time, and fires only with _isNiceBullet set. After a reset to 0 the 12th
	/// call fires, and then every 11th call fires, because the counter is 1 again after each shot.
	/// </summary>
	public void _shootBtnPressed(){
		if(_gameManager._characterManager._isNiceBullet){
			if(_countBulletDelay > _period){
				_gameManager._characterManager._shoot ();
				_countBulletDelay = 0;
			}
			_countBulletDelay++;
		}

	}

	public void _jumpButton(){
		_gameManager._characterManager._jump ();
	}


}
