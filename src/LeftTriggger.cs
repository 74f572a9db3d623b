/*
 * Removes objects at the left trigger: chickens on entry, cows on exit, and enemies whose trigger
 * leaves on the left side. Removing a cow also lets the camera move and stops the scenario shake.
 * _gameManager must be assigned from outside because Start leaves it unset.
 */
using UnityEngine;

public class LeftTriggger : MonoBehaviour 
{
    public GameManager _gameManager;
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "chicken")
        {
            DestroyObject(other.gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "cow")
        {
            DestroyObject(other.gameObject);
            _gameManager._cameraManager._canMove = true;
            _gameManager._scenarioManager._isShake = false;
            _gameManager._scenarioManager._stopShake();
        }
        else if (other.gameObject.tag == "enemy_trigger")
        {
            // Only exits past the left side count; an enemy trigger leaving on the right is kept.
            if (transform.position.x > other.gameObject.transform.position.x)
            {
                // The enemy root is two levels above its trigger. An Enemy1b gets RemoveEnemy
                // before the root is destroyed.
                GameObject _enemy = other.gameObject.transform.parent.parent.gameObject;
                if (_enemy.GetComponent<Enemy1b>())
                {
                    _enemy.GetComponent<Enemy1b>().RemoveEnemy();
                }
                DestroyObject(_enemy);
            }
        }
    }
}
