/*
 * Tracks which tagged shelf the character is closest to while it overlaps shelf triggers, and
 * keeps that shelf in the shelf slot owned by CharacterManager's singleton. Enter and stay events
 * both go through _checkShelf. That method claims the first shelf it sees, later swaps to one that
 * is vertically closer, and stops foot collisions with a shelf above the character unless a shelf
 * jump is underway. Exit clears the slot only when the shelf leaving is the recorded one.
 */
using UnityEngine;

public class CheckShelf : MonoBehaviour 
{
    /// <summary>
    /// Reads and writes go straight to the singleton's field, so every user sees the same shelf;
    /// CharacterManager._instance must exist before any access.
    /// </summary>
    public GameObject _shelf { get { return CharacterManager._instance._shelf; } set { CharacterManager._instance._shelf = value; } }
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void _checkShelf(Collider2D other)
    {
        if (_shelf == null)
        {
            _shelf = other.gameObject;
			// Only the first claim can send this notice; later swaps in the else branch never call
			// _OutInOfShelf.
			if(_shelf.transform.position.y < CharacterManager._instance._character.transform.position.y)
			{
				CharacterManager._instance._OutInOfShelf(true);
			}
        }
        else
        {
            Vector2 _lastVec = _shelf.transform.position - CharacterManager._instance._character.transform.position;
            Vector2 _curVec = other.gameObject.transform.position - CharacterManager._instance._character.transform.position;
			// Only vertical distance counts: a shelf 3 units above loses to one 1 unit below,
			// whatever their horizontal gap.
			if(Mathf.Abs(_lastVec.y) > Mathf.Abs(_curVec.y))
			{//choose the shelf with the least distance from main character
                _shelf = other.gameObject;
			}
            if (_shelf.transform.position.y > CharacterManager._instance._character.transform.position.y)
            {//the character is under the current shelf
                // During a shelf jump the foot keeps colliding with the shelf above.
                if (!CharacterManager._instance._isJumpToShelf)
                {
                    Physics2D.IgnoreCollision(_shelf.GetComponent<Collider2D>(), CharacterManager._instance._foot.GetComponent<Collider2D>());
                }
            }
        }
    }

	void OnTriggerEnter2D(Collider2D other) 
	{
		if (other.gameObject.tag == "shelf")
        {
            _checkShelf(other);
        }
	}

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "shelf")
        {
            _checkShelf(other);
        }
    }

	void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "shelf")
		{
            // Exiting some other overlapping shelf leaves the recorded choice untouched.
            if (other.gameObject == _shelf && _shelf)
            {
                CharacterManager._instance._OutInOfShelf(false);
                _shelf = null;
            }
		}
    }

}
