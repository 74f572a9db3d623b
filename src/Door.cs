using UnityEngine;
using System.Collections;

/// <summary>
/// A door the hero walks into: it shuts with the hero inside, and after _waitTime lets the hero out.
/// It takes the hero in once.
/// </summary>
public class Door : MonoBehaviour {

	public bool _isInPlayer = false;
	public float _waitTime = 3f;

	public void _closeDoor(){
		_isInPlayer = true;
		CharacterManager._instance._openDoorForCha (true);
		StartCoroutine (_openDoor ());
	}

	IEnumerator _openDoor(){
		yield return new WaitForSeconds (_waitTime);

		GetComponent<BoxCollider2D> ().enabled = false;
		_isInPlayer = false;
		CharacterManager._instance._openDoorForCha (false);
	}
}
