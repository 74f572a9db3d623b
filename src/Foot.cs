/*
 * Turns contacts on the hero's foot collider into landing and leaving events on the character
 * manager, chosen by the other object's tag. Enter reports landings on ground, shelf, cow and
 * bridge, and kills the hero on wood. Stay repeats the ground and bridge landings on every physics
 * step of contact. Exit puts the hero in the air or runs the shelf and bridge leave handlers, and
 * does nothing once the hero is dead.
 */
using UnityEngine;

public class Foot : MonoBehaviour 
{
    public GameManager _gameManager;
	// Use this for initialization
	void Start () 
    {
        // The foot's grandparent must carry Hero; otherwise this throws and _gameManager stays
        // null.
        _gameManager = transform.parent.parent.GetComponent<Hero>()._gameManager;
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "ground")
        {
            _gameManager._characterManager._landOnGround();
        }
        else if (other.gameObject.tag == "shelf")
        {
            _gameManager._characterManager._landOnShelf();
            // A dead hero stops colliding with a shelf it lands on, so it falls through.
            if (_gameManager._characterManager._isDead)
            {
                Physics2D.IgnoreCollision(other.gameObject.GetComponent<Collider2D>(), _gameManager._characterManager._foot.GetComponent<Collider2D>());
            }
        }
        else if (other.gameObject.tag == "cow")
        {
            _gameManager._characterManager._landOnCow(other.gameObject.GetComponent<Rigidbody2D>());
        }
        else if (other.gameObject.tag == "bridge")
        {
            _gameManager._characterManager._landOnBridge();
        }
        else if (other.gameObject.tag == "wood")
        {
            // The dead check stops later wood contacts from calling _die again.
            if (!CharacterManager._instance._isDead)
            {
                CharacterManager._instance._die(new Vector2(0, 0));
            }
        }
    }

    void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.tag == "ground")
        {
            _gameManager._characterManager._landOnGround();
        }
        else if (other.gameObject.tag == "bridge")
        {
            _gameManager._characterManager._landOnBridge();
        }
    }

	void OnCollisionExit2D(Collision2D other)
	{
        if (!_gameManager._characterManager._isDead)
        {
            // Leaving the ground while _isInDoor is set does not switch the hero to air.
            if (other.gameObject.tag == "ground" && !_gameManager._characterManager._isInDoor)
            {
                CharacterManager._instance._chaIsOn = "air";
                CharacterManager._instance._checkHeroDir();
            }
            else if (other.gameObject.tag == "shelf")
            {
                _gameManager._characterManager._exitFromShelf();
            }
            else if (other.gameObject.tag == "cow")
            {
                _gameManager._characterManager._chaIsOn = "air";
            }
            else if (other.gameObject.tag == "bridge")
            {
                _gameManager._characterManager._outBridge();
            }
        }
	}

}
