/*
 * Passes the hero's entering, staying in or leaving a trigger on to the owning Enemy, which Start
 * finds two levels up the hierarchy. Type 1 enemies get the target set on enter and on stay, and
 * lose it on exit. Type 4 reacts only to enter, so it never loses its target through this radar.
 */
using UnityEngine;

public class EnemyRadar : MonoBehaviour 
{
    Enemy _enemy;

    void Start()
    {
        _enemy = transform.parent.parent.GetComponent<Enemy>();
    }

    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "hero_trigger")
        {
            
            if (_enemy._type == 1 || _enemy._type == 4)
            {
                _type1(other, "enter");
            }
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "hero_trigger")
        {
            
            if (_enemy._type == 1)
            {
                _type1(other, "stay");

            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "hero_trigger")
        {
            
            if (_enemy._type == 1)
            {
                _type1(other, "exit");
            }
        }
    }

    void _type1(Collider2D other, string _from)
    {
        switch (_from)
        {
            case "enter":
                // The hero object is taken to be the grandparent of its trigger collider, just as
                // the enemy is found from this radar.
                _enemy._setTarget(other.transform.parent.parent.gameObject);
                break;
            case "stay":
                _enemy._setTarget(other.transform.parent.parent.gameObject);
                break;
            case "exit":
                _enemy._lostTarget();
                break;
        }
    }
}
