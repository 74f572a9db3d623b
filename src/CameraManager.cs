/*
 * Keeps a side-scrolling 2D camera following the character and fits edge colliders to the visible
 * area. Start measures the viewport in world units, places the top, left and right boundary
 * objects on the screen edges, copies the side colliders onto the character walls, and picks a
 * speed bonus by level. Each frame, while moving is allowed and the game is not over, the camera
 * rigidbody gets a horizontal velocity from the character or horse. The edge getters recompute the
 * bounds on every call, so they follow the moving camera.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CameraManager : MonoBehaviour {
	public static CameraManager _instance;
	public GameManager _gameManager;

	public Camera _mainCam;
	public Rigidbody2D _rigidCam;
	public GameObject _top, _left, _right, _bottom;
	public GameObject _leftForCha, _rightForCha;
	public GameObject _bottomPosForBoss2;
	public Vector2 _cameraEndPoint;

	private float _width, _height;
	private float _leftPos, _rightPos, _bottomPos;

	private float _camMoveSpeed;

	public bool _canMove = true;

	private void Awake(){
		// Each Awake overwrites the static reference, so the most recent instance wins.
		_instance = this;
	}

	// Use this for initialization
	void Start () {
		_rigidCam = _mainCam.gameObject.GetComponent<Rigidbody2D>();
		_getScreenSize ();
		_cameraEndPoint = _mainCam.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
		Vector3 _pos;
		BoxCollider2D _boxCol;
		//top
		_pos = _mainCam.ViewportToWorldPoint(new Vector3(0.5f, 1, 0));
		_top.transform.position = _pos;
		_boxCol = _top.GetComponent<BoxCollider2D> ();
		// A collider 4 units tall, offset up by 2, sits wholly above the screen's top edge.
		_boxCol.size = new Vector2 (_width, 4);
		_boxCol.offset = new Vector2 (0, 2);

		//left
		_pos = _mainCam.ViewportToWorldPoint(new Vector3(0, 0.5f, 0));
		_left.transform.position = _pos;
		_boxCol = _left.GetComponent<BoxCollider2D> ();
		_boxCol.size = new Vector2 (1, _height);
		// Width 1 with offset -0.5 puts the wall just outside the left edge; the right wall
		// mirrors it with +0.5.
		_boxCol.offset = new Vector2 (-0.5f, 0);

		_leftForCha.transform.position = _pos;
		_leftForCha.GetComponent<BoxCollider2D> ().size = _boxCol.size;
		_leftForCha.GetComponent<BoxCollider2D> ().offset = _boxCol.offset;

		//right
		_pos = _mainCam.ViewportToWorldPoint(new Vector3(1, 0.5f, 0));
		_right.transform.position = _pos;
		_boxCol = _right.GetComponent<BoxCollider2D> ();
		_boxCol.size = new Vector2 (1, _height);
		_boxCol.offset = new Vector2 (0.5f, 0);

		_rightForCha.transform.position = _pos;
		_rightForCha.GetComponent<BoxCollider2D> ().size = _boxCol.size;
		_rightForCha.GetComponent<BoxCollider2D> ().offset = _boxCol.offset;

		if (OwnPrefabs._curLevel == 1) {
			// Time.deltaTime is read once here, so the bonus stays fixed at the first frame's
			// value; a level other than 1 to 3 leaves it at zero.
			_camMoveSpeed = Time.deltaTime * 2;
		} else if (OwnPrefabs._curLevel == 2) {
			_camMoveSpeed = Time.deltaTime * 5;
		} else if (OwnPrefabs._curLevel == 3) {
			_camMoveSpeed = Time.deltaTime * 8;
		}
	}
	
	// Update is called once per frame
	void Update () {
		_cameraEndPoint = _mainCam.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
		if (_canMove && !_gameManager._isGameOver) {
			_checkCamPos ();
		}
	}

	private void _checkCamPos(){
		Vector3 _midPos = _mainCam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));

		// The camera follows only an alive, unmounted character between screen middle and right
		// edge; if that character is not moving right, the previous velocity is left unchanged.
		if (!_gameManager._characterManager._isDead && CharacterManager._instance._character.transform.position.x < _getRightPos() && 
			CharacterManager._instance._character.transform.position.x > _midPos.x && !CharacterManager._instance._isOnHorse) {
			if (CharacterManager._instance._getVel ().x > 0) {
				_rigidCam.velocity = new Vector2 (CharacterManager._instance._getVel ().x + _camMoveSpeed, 0);
			}
		} else {
			// Outside that band a mounted character sets the horse's speed, otherwise the camera
			// halts.
			if (CharacterManager._instance._isOnHorse) {
				_rigidCam.velocity = new Vector2 (CharacterManager._instance.getHorseSpeed (), 0);
			} else {
				_rigidCam.velocity = new Vector2 (0, 0);
			}
		}
	}

	public void _moveForward(float _vel){
		_rigidCam.velocity = new Vector2 (_vel, 0);
	}

	public void _stop(){
		_rigidCam.velocity = new Vector2 (0, 0);
		// Parallax is stopped only when a ParallaxManager instance exists.
		if (ParallaxManager._instance) {
			ParallaxManager._instance._stop ();
		}
	}

	/// <summary>
	/// Viewport corners (0,0) and (1,1) map to world space; corners at x -8 and 8 give width 16 and
	/// right edge 8.
	/// </summary>
	private void _getScreenSize(){
		Vector3 _leftDown = _mainCam.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
		Vector3 _rightTop = _mainCam.ViewportToWorldPoint(new Vector3(1, 1, 0));
		Vector2 _gameScreenSizeV2 = new Vector2 (_rightTop.x - _leftDown.x, _rightTop.y - _leftDown.y);
		_width = Mathf.Abs(_gameScreenSizeV2.x);
		_height = Mathf.Abs(_gameScreenSizeV2.y);
		_leftPos = _leftDown.x;
		_rightPos = _rightTop.x;
		_bottomPos = _leftDown.y;
	}

	public void _setEnableLeftRight(bool _val){
		_leftForCha.SetActive (_val);
		_rightForCha.SetActive (_val);
	}

	public Vector2 _getMidPos(){
		Vector2 _pos;
		Vector3 _midPos = _mainCam.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, 0));
		_pos = new Vector2 (_midPos.x, _midPos.y);
		return _pos;
	}
	public float _getWidth(){
		_getScreenSize ();
		return _width;
	}
	public float _getHeight(){
		_getScreenSize ();
		return _height;
	}
	public float _getLeftPos(){
		_getScreenSize ();
		return _leftPos;
	}
	public float _getRightPos(){
		_getScreenSize ();
		return _rightPos;
	}
	public float _getBottomPos(){
		_getScreenSize ();
		return _bottomPos;
	}

	public void adjustCamPosForBoss2(){
		StartCoroutine (_adjustBottomPos ());
	}

	IEnumerator _adjustBottomPos(){
		while (true) {
			// Raises the camera 0.01 units per wait, at most one step per frame, until the screen
			// bottom passes above the marker.
			yield return new WaitForSeconds (0.01f);
			Vector3 _tmpPos = _mainCam.transform.position;
			_tmpPos.y = _tmpPos.y + 0.01f;
			_mainCam.transform.position = _tmpPos;
			if (_getBottomPos () > _bottomPosForBoss2.transform.position.y) {
				break;
			}
		}
	}
}
