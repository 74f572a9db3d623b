/*
 * Reacts to trigger overlaps on the hero's body through the managers held by the GameManager found
 * in Start. While the hero is alive, the tag decides the outcome: death from cows, barrels or
 * enemy bullets, shelf jump handling, door entry, or an item pickup. While dead, the only reaction
 * is to stop colliding with shelves. Exit undoes the door flag, and the shelf ignore only during a
 * shelf jump, again only while alive.
 */
using UnityEngine;

public class HeroTrigger : MonoBehaviour 
{
    public GameManager _gameManager;

	// Use this for initialization
	void Start () 
    {
        // The grandparent must carry Hero, or this throws and every later handler fails on a null
        // _gameManager.
        _gameManager = transform.parent.parent.gameObject.GetComponent<Hero>()._gameManager;
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!CharacterManager._instance._isDead)
        {
            if (other.gameObject.tag == "cow_front")
            {
                _gameManager._characterManager._dieFromCow();
            }
            else if (other.gameObject.tag == "barrel")
            {
                _gameManager._characterManager._die(new Vector2(0, 0));
            } 
            else if (other.gameObject.tag == "enemy_bullet" && !_gameManager._characterManager._isSafe && !_gameManager._characterManager._isJumpToShelf && !_gameManager._characterManager._isJumpDownFromShelf)
            {
                // Reads the velocity that a fire method set on the bullet's _rigid and passes it
                // as the death direction.
                Vector2 _bulletDir = other.gameObject.GetComponent<EnemyBullet>()._rigid.velocity;
                _gameManager._characterManager._die(_bulletDir);

                DestroyObject(other.gameObject);
            }
            else if (other.gameObject.tag == "shelf")
            {//record the shelf, which can be usefull when jumping up
                if (_gameManager._characterManager._isJumpToShelf)
                {
                    _gameManager._characterManager._jumpToShelf2(other);
                }
                else
                {
                    _gameManager._characterManager._ignoreFootWithShelf(other, true);
                }
            }
            else if (other.gameObject.tag == "door")
            {
                _gameManager._characterManager._isCanEnterDoor = true;
                _getDoorPos(other.gameObject);
            }
            else if (other.gameObject.tag == "item_nice_bullet")
            {
                // Each pickup destroys its item, so it applies once.
                _gameManager._characterManager._isNiceBullet = true;
                _gameManager._audioManager._playItemAudio();
                DestroyObject(other.gameObject);
            }
            else if (other.gameObject.tag == "item_nice_gun")
            {
                _gameManager._characterManager._changeWeapon(2);
                _gameManager._audioManager._playItemAudio();
                DestroyObject(other.gameObject);
            }
        }
        else
        {
            if (other.gameObject.tag == "shelf")
            {
                //ignore the collision with shelf when dead
                Physics2D.IgnoreCollision(GetComponent<Collider2D>(), other.gameObject.GetComponent<Collider2D>());
            }
        }
    }

    void _getDoorPos(GameObject other)
    {
        // If several children are named target, the last one wins. With none, _doorPos keeps its
        // old value while _curDoor still changes.
        for (int i = 0; i < other.transform.childCount; i++)
        {
            if (other.transform.GetChild(i).gameObject.name == "target")
            {
                _gameManager._characterManager._doorPos = other.transform.GetChild(i).position;
            }
        }
        _gameManager._characterManager._curDoor = other;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (!_gameManager._characterManager._isDead)
        {
            // The false call runs only during a shelf jump, so a shelf entered outside a jump
            // keeps the state its true call left.
            if (other.gameObject.tag == "shelf" && _gameManager._characterManager._isJumpToShelf)
            {
                _gameManager._characterManager._ignoreFootWithShelf(other, false);
            }
            else if (other.gameObject.tag == "door")
            {
                _gameManager._characterManager._isCanEnterDoor = false;
            }
        }
    }
}
