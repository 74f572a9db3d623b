/*
 * Moves level 3 into the boss fight. Once the camera's end point passes the boss start marker, a
 * character standing on a shelf is made to jump down. Once the character is on the ground, the
 * camera and character advance together at a fixed speed to the boss end marker. There both stop
 * and boss 3 enters.
 */
using UnityEngine;

public class Level3SenarioManager : MonoBehaviour {

	public static Level3SenarioManager _instance;
	public GameManager _gameManager;

	public GameObject _bossStartPoint;
	public GameObject _bossEndPoint;

	public bool _isArrivedOnBoss = false;

	float _endCamSpeed = 10;

	void Awake () {
		_instance = this;
	}
	void Start () {
		
	}

	void Update () {

		// The boss approach is frozen while the game is over.
		if(!_gameManager._isGameOver){
			_checkBossPoint ();
		}
	}

	void _checkBossPoint(){

		if(CameraManager._instance._cameraEndPoint.x > _bossStartPoint.transform.position.x
			&& !_isArrivedOnBoss
			){

			// char stand shelf
			if(CharacterManager._instance._chaIsOn == "shelf" && !CharacterManager._instance._isJumpDownFromShelf){
				CharacterManager._instance._jumpDownFromShelf ();
			}

			// char stand ground
			if(CharacterManager._instance._chaIsOn == "ground"){
				CameraManager._instance._canMove = false;

				if(CameraManager._instance._cameraEndPoint.x < _bossEndPoint.transform.position.x){

					CameraManager._instance._moveForward (_endCamSpeed);
					CharacterManager._instance._moveForwardToBoss (_endCamSpeed);

				}else{

					// The flag makes this arrival branch run only once, even though the camera
					// check stays true afterwards.
					_isArrivedOnBoss = true;
					CameraManager._instance._stop ();
					CharacterManager._instance._stopOnBoss ();
					BossManager._instance._boss3._enterScene ();

				}
			}

		}

	}


}
