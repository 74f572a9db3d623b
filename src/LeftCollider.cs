/*
 * Acts as a solid left edge: chickens that hit it are destroyed, and a player touching it while
 * riding a cow dies through the cow death routine.
 */
using UnityEngine;

public class LeftCollider : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "chicken")
        {
            DestroyObject(other.gameObject);
        }
        else if (other.gameObject.tag == "Player")
        {
            // A player on anything other than a cow triggers nothing.
            if (CharacterManager._instance._chaIsOn == "cow")
            {
                CharacterManager._instance._dieFromCow();
            }
        }
    }
}
