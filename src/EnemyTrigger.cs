/*
 * Handles contacts on an enemy's collider. While the enemy is alive, a hero bullet kills it,
 * passing the bullet's velocity as the death direction, and the bullet is removed. Once the enemy
 * is dead, touching ground (or a bridge, for triggers) deletes it, and collisions with wood are
 * ignored from then on.
 */
using UnityEngine;

public class EnemyTrigger : MonoBehaviour 
{
    Enemy _enemy;

    void Start()
    {
        _enemy = transform.parent.parent.gameObject.GetComponent<Enemy>();
    }

    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!_enemy._isDead)
        {
            if (other.gameObject.tag == "hero_bullet")
            {
                _enemy._die(other.gameObject.GetComponent<HeroBullet>()._rigid.velocity);
                other.gameObject.GetComponent<HeroBullet>()._deleteThis();
            }
            else if (other.gameObject.tag == "ground")
            {
            }
        }
        else
        {
            // Dead enemies ignore bullets, because the bullet branch above runs only while _isDead
            // is false.
            if (other.gameObject.tag == "ground" || other.gameObject.tag == "bridge")
            {
                _enemy._deleteObject();
            }
        }
        
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (_enemy._isDead){
            if (other.gameObject.tag == "ground")
            {
                _enemy._deleteObject();
            }
            else if (other.gameObject.tag == "wood")
            {
                Physics2D.IgnoreCollision(GetComponent<Collider2D>(), other.collider);
            }
        }
    }
}
