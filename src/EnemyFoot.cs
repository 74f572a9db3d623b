/*
 * Forwards a dead enemy's landings to its Enemy two levels up the hierarchy. On shelves, collision
 * with every shelf collider is disabled so the body falls through. Touching ground ends the fall
 * through _deleteObject. Contacts while alive are ignored.
 */
using UnityEngine;

public class EnemyFoot : MonoBehaviour {
    private Enemy _enemy;

	void Start () {
        _enemy = transform.parent.parent.gameObject.GetComponent<Enemy>();
	}

    void Update() {

	}

    void OnCollisionEnter2D(Collision2D other)
    {
        if (_enemy._isDead){
            if (other.gameObject.tag == "shelf") {
                if (other.gameObject.GetComponents<Collider2D>() != null) {
                    foreach (Collider2D col in other.gameObject.GetComponents<Collider2D>()) {
                        Physics2D.IgnoreCollision(col, gameObject.GetComponent<Collider2D>());
                    }
                }
            }else if (other.gameObject.tag == "ground"){
                _enemy._deleteObject();
            }
		}
    }
}
