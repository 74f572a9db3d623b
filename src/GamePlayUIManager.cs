/*
 * Drives the in-level HUD and the end screens. Score changes go into the static OwnPrefabs totals
 * first, and the display is then refreshed from those totals. Showing the game-over or win screen
 * sets _isEnableAds and requests an interstitial. Update then keeps trying to show that
 * interstitial each frame until a show call returns true. Winning runs a timed sequence: sound, a
 * level bonus, then loading the next level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlayUIManager : MonoBehaviour {

	public static GamePlayUIManager _instance;
	public GameManager _gameManager;

	public GameObject _gameOverScreen;
	public GameObject _continueButton;
	public GameObject _imageOfRestTimes;

	public GameObject _gameWinScreen;

	public ScoreDisplay _currentScore;
	public ScoreDisplay _totalScore;
	public LifeDisplay _lifeCount;

	public Image _restTimes;
	public Image _playerName;
	public Sprite[] _nums;
	public Sprite[] _nameSprite;

	public Image _rewardImage;
	public Sprite[] _rewardNums;

	bool _isEnableAds = false;


	int _scoreOfEnemy = 100;


	void Awake () {
		_instance = this;
	}

	void Start () {
		_init ();
	}

	// Update is called once per frame
	void Update () {

		_checkAds ();
	}

	/// <summary>
	/// Runs from this object's Start and is also called by GameManager._init. The displays are
	/// cleared and then redrawn from OwnPrefabs, so the total score reappears with its carried-over
	/// value.
	/// </summary>
	public void _init(){
		_isEnableAds = false;
		_clearAllScore ();
		_lifeCount._new ();

		_displayScores ();
	}

	/// <summary>
	/// Polled every frame while the flag is set. The flag clears only once ShowInterstitial reports
	/// success, so an ad that is still loading is retried on later frames.
	/// </summary>
	void _checkAds(){

		if(_isEnableAds){
			if(GoogleMobileAdsDemoScript._instance.ShowInterstitial()){
				_isEnableAds = false;
			}
		}
	}

	public void _clearAllScore(){
		_currentScore._clearNum ();
		_totalScore._clearNum ();
	}

	public void _reduceLife(){
		_lifeCount._reduceLife ();
	}

	/// <summary>
	/// Only the source "enemy" is scored, at 100 points; any other string adds nothing.
	/// </summary>
	public void _plusScoreFrom(string _from){
		if(_from == "enemy"){
			_addScore (_scoreOfEnemy);
		}
	}

	void _addScore(int _val){
		OwnPrefabs._curScore += _val;
		OwnPrefabs._totalScore += _val;
		_displayScores ();
	}

	void _displayScores(){

		_currentScore._setScore (OwnPrefabs._curScore);
		_totalScore._setScore(OwnPrefabs._totalScore);
	}

	public void _setRestCount(){
		Debug.Log (OwnPrefabs._continueCounts);
		// _nums is indexed directly by the continue count, so it needs one sprite for every count
		// from zero up to the largest count in use.
		_restTimes.sprite = _nums [OwnPrefabs._continueCounts];
	}

	public void _continueBtn(){
		// The scene name is built from the level number; for example, level 2 reloads "Level2".
		SceneManager.LoadScene ("Level"+OwnPrefabs._curLevel);
	}

	public void _exitBtn(){
		SceneManager.LoadScene ("MainMenu");
	}


	public void _winScreen(){
		// Levels start at 1, so reward sprite 0 belongs to level 1.
		_rewardImage.sprite = _rewardNums [OwnPrefabs._curLevel-1];
		_gameWinScreen.SetActive (true);
		_isEnableAds = true;
		GoogleMobileAdsDemoScript._instance.RequestInterstitial();
		_playerName.sprite = _nameSprite [OwnPrefabs._heroNum];
		StartCoroutine (_rewardAfterWin());
	}


	/// <summary>
	/// The bonus is 10000 times the level for levels 1 to 3; any other level gets no bonus. After
	/// about 7 seconds in all, control moves on to the next level.
	/// </summary>
	IEnumerator _rewardAfterWin(){

		_gameManager._audioManager._playWinSound ();

		yield return new WaitForSeconds (2f);

		if(OwnPrefabs._curLevel == 1){
			_addScore (10000);
		}else if(OwnPrefabs._curLevel == 2){
			_addScore (20000);
		}else if(OwnPrefabs._curLevel == 3){
			_addScore (30000);
		}

		yield return new WaitForSeconds (5f);

		_gotoNextLevel ();
	}

	public void _gotoNextLevel(){
		OwnPrefabs._curLevel++;
		SceneManager.LoadScene ("BeforeLevel");
	}

	public void _setGameOverScreen(bool value){
		Debug.Log (value);
		_gameOverScreen.SetActive (value);
		_isEnableAds = value;
		if(value == true){
			GoogleMobileAdsDemoScript._instance.RequestInterstitial();
		}
	}

	/// <summary>
	/// Starts a full new run from level 1. Both scores are reset and the continues are refilled
	/// from the option setting.
	/// </summary>
	public void _replayGame(){
		OwnPrefabs._curLevel = 1;
		OwnPrefabs._curScore = 0;
		OwnPrefabs._totalScore = 0;
		OwnPrefabs._continueCounts = OwnPrefabs._continueTimesOnOption;
		SceneManager.LoadScene ("BeforeLevel");
	}


}
