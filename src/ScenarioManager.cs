using UnityEngine;

/// <summary>
/// Level 1's cow run: once the camera's end point passes _cowPoint, the camera stops and shakes while
/// the cows run left across the view. LeftTriggger ends it when a cow leaves.
/// </summary>
public class ScenarioManager : MonoBehaviour {

	public GameManager _gameManager;
	public GameObject _cowPoint;
	public GameObject[] _cows;
	public float _cowSpeed = 6f;
	public float _shakeRange = 0.1f;

	public bool _isShake = false;

	bool _isCowRun = false;
	Vector3 _shakePos;

	void Update () {
		if(!_gameManager._isGameOver){
			_checkCowPoint ();
		}
		if(_isShake){
			_shake ();
		}
	}

	void _checkCowPoint(){
		if(CameraManager._instance._cameraEndPoint.x > _cowPoint.transform.position.x && !_isCowRun){
			_isCowRun = true;
			CameraManager._instance._stop ();
			CameraManager._instance._canMove = false;

			_shakePos = CameraManager._instance._mainCam.transform.position;
			_isShake = true;

			foreach(GameObject _cow in _cows){
				_cow.GetComponent<Rigidbody2D> ().velocity = new Vector2 (-_cowSpeed, 0);
			}
		}
	}

	void _shake(){
		Vector3 _pos = _shakePos;
		_pos.x += Random.Range (-_shakeRange, _shakeRange);
		_pos.y += Random.Range (-_shakeRange, _shakeRange);
		CameraManager._instance._mainCam.transform.position = _pos;
	}

	/// <summary>
	/// Puts the camera back where the shake began.
	/// </summary>
	public void _stopShake(){
		CameraManager._instance._mainCam.transform.position = _shakePos;
	}
}
