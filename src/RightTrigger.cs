/*
 * Watches the right edge. An enemy trigger entering it sets an Enemy2 to attacking, and one
 * leaving past the right side removes its enemy. A hero trigger that leaves beyond the camera's
 * right position makes the hero ride off.
 */
using UnityEngine;

public class RightTrigger : MonoBehaviour 
{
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
        if (other.gameObject.tag == "enemy_trigger")
        {
            if (other.gameObject.transform.parent.parent.gameObject.GetComponent<Enemy2>())
            {
                // Only the flag changes here; no target is assigned.
                other.gameObject.transform.parent.parent.gameObject.GetComponent<Enemy2>()._isAttacking = true;                
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "enemy_trigger")
        {
            // Removal happens only when the trigger ends up to the right of this object.
            if (other.gameObject.transform.position.x > transform.position.x)
            {
                GameObject _enemy = other.gameObject.transform.parent.parent.gameObject;
                if (_enemy.GetComponent<Enemy1b>())
                {
                    _enemy.GetComponent<Enemy1b>().RemoveEnemy();
                }
                DestroyObject(_enemy);
            }
        }
        else if (other.gameObject.tag == "hero_trigger")
        {
            // Rides off only when the hero trigger's x exceeds the value from _getRightPos at the
            // moment of exit.
            if (CameraManager._instance._getRightPos() < other.gameObject.transform.position.x)
            {
                CharacterManager._instance.getRideOff();
            }
        }
    }
}
