/*
 * Sets up one level's play session. In Awake it registers itself as the shared instance and hands
 * its reference to the other managers. In Start it resets lives and the current-level score and
 * opens the play controls. Later it swaps the touch controls for the game-over screen or the win
 * screen.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public static GameManager _instance;
	public AudioManager _audioManager;
	public CameraManager _cameraManager;
	public CharacterManager _characterManager;
	public InputManager _inputManager;
	public ScenarioManager _scenarioManager;
	public Level2ScenarioManager _level2scenarioManager;
	public Level3SenarioManager _level3scenarioManager;
	public BossManager _bossManager;
	public GamePlayUIManager _gameplayUIManager;
	public ParallaxManager _parallaxManager;
	public GameObject _touchCanvas;
	public GameObject _startPos;
	public GameObject[] _players;

	public bool _isGameOver = false;


	void Awake () {
		_instance = this;

		// Only the scenario manager for OwnPrefabs._curLevel 1, 2 or 3 is given the
		// back-reference, so the other two fields may stay unassigned in a given level's scene.
		_cameraManager._gameManager = _inputManager._gameManager = _characterManager._gameManager = this;
		_bossManager._gameManager = this;
		_gameplayUIManager._gameManager = this;

		if(_audioManager){
			_audioManager._gameManager = this;
		}

		if(OwnPrefabs._curLevel == 1){
			_scenarioManager._gameManager = this;
		}else if(OwnPrefabs._curLevel == 2){
			_level2scenarioManager._gameManager = this;
		}else if(OwnPrefabs._curLevel == 3){
			_level3scenarioManager._gameManager = this;
		}
	}

	void Start () {
		_init ();
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only the current-level score is zeroed; OwnPrefabs._totalScore is left alone so it carries
	/// over from earlier levels.
	/// </summary>
	void _init(){

		_characterManager._lifeCount = 5;
		OwnPrefabs._curScore = 0;

		_gameplayUIManager._init ();

		_touchCanvas.SetActive (true);
		GamePlayUIManager._instance._setGameOverScreen (false);
	}

	public void _gameOver(){

		_isGameOver = true;
		// The rest-count sprite is set before the decrement below, so the screen shows the count
		// as it stood before this game over.
		_gameplayUIManager._setRestCount ();

		if(OwnPrefabs._continueCounts > 0){
			OwnPrefabs._continueCounts--;
		}else{
			_gameplayUIManager._imageOfRestTimes.SetActive(false);
			_gameplayUIManager._continueButton.SetActive(false);
		}

		_touchCanvas.SetActive (false);
		GamePlayUIManager._instance._setGameOverScreen (true);
	}

	public void _winGame(){
		_touchCanvas.SetActive (false);
		_gameplayUIManager._winScreen ();

	}

}
