/*
 * Runs level 2 as a numbered story sequence held in _storyStep and advanced by Update and
 * callbacks. Two seconds after _startCart, a cart appears, and its event spawns horse enemies
 * until a difficulty-based count runs out. A train follows, and its markers scepos1 and scepos2
 * gate where the camera stops. When the camera passes each marker, the camera and character are
 * stopped, the end background with Boss2 is placed, and the train leaves. The second time the
 * train goes out, it is destroyed and the boss starts talking.
 */
using UnityEngine;
using System.Collections;


public class Level2ScenarioManager : MonoBehaviour {


	public static Level2ScenarioManager _instance;
	public GameManager _gameManager;
	public GameObject _cart;
	public GameObject _train;
	public GameObject _endBG;
	public GameObject[] _enemy1b;

	public Boss2 _boss2;

	private GameObject _newCart;
	private GameObject _newTrain;

	private GameObject _scePos1;
	private GameObject _scePos2;
	/// <summary>
	/// Horse enemies still to be beaten; it stays 0 when the difficulty is not 0, 1 or 2, which
	/// lets step 1 end as soon as the cart is gone.
	/// </summary>
	int horseEnemyCount;
	/// <summary>
	/// Story steps: 0 waiting, 1 cart, 2 train entering, 3 moving to scepos1, 4 end background
	/// placed, 5 moving to scepos2, 6 stopped for the boss, 7 boss talking. Nothing in this class
	/// moves step 4 to 5; setStoryStep is the way in.
	/// </summary>
	int _storyStep = 0;


	void Awake () {
		_instance = this;
	}

	void Start () {
		_init ();
	}

	void Update () {

		_checkCount ();
	}

	void _init(){

		if(OwnPrefabs._difficulty == 0){
			horseEnemyCount = 5;
		}else if(OwnPrefabs._difficulty == 1){
			horseEnemyCount = 6;
		}else if(OwnPrefabs._difficulty == 2){
			horseEnemyCount = 8;
		}

		CharacterManager._instance._funcForStartLevel2 ();


	}

	public void _flowBG(){
		float _value = CharacterManager._instance.getHorseSpeed ();

		CharacterManager._instance._isOnHorse = true;

		CameraManager._instance._moveForward (_value);
		ParallaxManager._instance._init ();

	}

	public void _startCart(){
		StartCoroutine (_createCart ());
	}

	/// <summary>
	/// Step 1 ends only when the cart object is gone and every horse enemy has been removed.
	/// </summary>
	void _checkCount(){
		if(_storyStep == 1){
			if(!_newCart){
				if(horseEnemyCount == 0){
					_storyStep = 2;
					_createTrain ();
				}
			}
		}else if(_storyStep == 3){
			if(CameraManager._instance._getRightPos() > _scePos1.transform.position.x){
				_storyStep = 4;
				CameraManager._instance._stop ();
				CameraManager._instance._canMove = false;
				CharacterManager._instance.passToRight ();
				_createEndBG ();
			}
		}else if(_storyStep == 5){
			// The left camera edge is checked here, while step 3 checks the right edge, so at step
			// 6 the view has fully passed scepos2. Until then, the character's velocity is checked
			// each frame.
			if(CameraManager._instance._getLeftPos() > _scePos2.transform.position.x){
				_storyStep = 6;
				CameraManager._instance._stop ();
				CameraManager._instance._canMove = false;

				CharacterManager._instance._stopOnBoss ();

				if(_newTrain){
					_newTrain.GetComponent<Train> ().startGo ();
				}
				CameraManager._instance.adjustCamPosForBoss2 ();
			}else{
				CharacterManager._instance._checkVelForMoveToBoss2 ();
			}

		}


	}


	public int getStoryStep(){
		return _storyStep;
	}


	public void setStoryStep(int _val){
		_storyStep = _val;
	}


	/// <summary>
	/// The child named BG is scaled so its width matches the camera width, keeping its aspect
	/// ratio. The whole background is then placed at scepos2's x. _scePos2 has been set by this
	/// point because the train, and with it _getScePos, is created at step 2.
	/// </summary>
	void _createEndBG(){
		GameObject _temp = Instantiate (_endBG);

		for(int i=0; i<_temp.transform.childCount; i++){
			GameObject _child = _temp.transform.GetChild (i).gameObject;
			if(_child.name == "BG"){
				float _scale = CameraManager._instance._getWidth () / _child.GetComponent<SpriteRenderer>().bounds.size.x;
				_child.transform.localScale = new Vector2(_scale, _scale);

				Vector3 _pos = _temp.transform.position;
				_pos.x = _scePos2.transform.position.x;
				_temp.transform.position = _pos;
			}else if(_child.name == "Boss"){
				_boss2 = _child.GetComponent<Boss2> ();
			}

		}

	}



	/// <summary>
	/// Only one train exists at a time. The same OnTrainOut handler acts twice: at step 2 it stops
	/// the train and moves the character, and at step 6 it removes the train.
	/// </summary>
	void _createTrain(){
		if(_newTrain)
			return;

		_newTrain = Instantiate (_train);
		Train _trainScript = _newTrain.GetComponent<Train> ();
		_trainScript.init ();

		_trainScript.OnTrainOut += () => {
			if(_storyStep == 2){
				_storyStep = 3;
				_trainScript.stopTrain ();
				CharacterManager._instance.moveToCenterCamPos ();

			}else if(_storyStep == 6){
				DestroyObject(_newTrain);

				_storyStep = 7;

				if(_boss2){
					_boss2.startTalking ();
				}
			}
		};


		_getScePos ();
	}


	/// <summary>
	/// Searches only the direct children of the train's "scepos" child; a marker missing from it
	/// leaves its field as it was.
	/// </summary>
	void _getScePos(){
		if(_newTrain){
			for(int i=0; i<_newTrain.transform.childCount; i++){
				GameObject _temp = _newTrain.transform.GetChild (i).gameObject;
				if(_temp.name == "scepos"){
					for(int j=0; j<_temp.transform.childCount; j++){
						if(_temp.transform.GetChild(j).gameObject.name == "scepos1"){
							_scePos1 = _temp.transform.GetChild (j).gameObject;
						}else if(_temp.transform.GetChild(j).gameObject.name == "scepos2"){
							_scePos2 = _temp.transform.GetChild (j).gameObject;
						}
					}

				}
			}
		}
	}


	IEnumerator _createCart(){

		yield return new WaitForSeconds (2);

		_storyStep = 1;
		_newCart = Instantiate (_cart);
		// The cart spawns the first horse enemy through _createEnemy1b. Each enemy removed then
		// spawns the next until the count reaches 0.
		_newCart.GetComponent<EnemyCart> ()._init ();
		_newCart.GetComponent<EnemyCart> ()._createEnemy1b += () =>
		{
			_createHorseEnemy ();
		};

	}

	void _createHorseEnemy(){

		if(horseEnemyCount == 0)
			return;

		// Random.Range with int arguments excludes the upper bound, so this picks 0 or 1, and
		// _enemy1b needs at least two prefabs.
		int _rand1 = Random.Range (0, 2);
		GameObject _newEnemy = Instantiate (_enemy1b [_rand1]);

		int _rand2 = Random.Range (0, 2);
		_newEnemy.GetComponent<Enemy1b>().SetIsLeft (_rand2);
		_newEnemy.GetComponent<Enemy1b> ().KStart ();

		_newEnemy.GetComponent<Enemy1b> ()._removeEnemy += () => {
			horseEnemyCount--;
			_createHorseEnemy();
		};

	}
}
