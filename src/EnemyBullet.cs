/*
 * Moves enemy shots. Each fire method spawns a spark at the bullet, fetches the rigidbody and sets
 * a constant velocity. Physics then carries the bullet until a ground or out-of-scene trigger
 * destroys it, with ground hits leaving a second spark.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour 
{
    public GameObject _spark;
    public Rigidbody2D _rigid;
    public float _speed = 3f;//move speed

    private void Start()
    {
    }

    private void Update()
    { 
    }

    public void _fire()
    {
        _generateSpark();
        _rigid = GetComponent<Rigidbody2D>();
        // transform.right follows the object's rotation, so the rotation set before this call
        // picks the direction.
        Vector2 _moveDir = transform.right;
        _rigid.velocity = _moveDir * _speed;
    }

    public void _fireOnHorse()
    {
        _generateSpark();
        _rigid = GetComponent<Rigidbody2D>();
        Vector2 _moveDir = transform.right;
        // Adds the camera's horizontal velocity so the shot keeps pace with a scrolling view.
        _rigid.velocity = new Vector2(_moveDir.x * _speed + CameraManager._instance._rigidCam.velocity.x, _moveDir.y * _speed);
    }

    public void _fireFromBoss(Vector2 _dir)
    {
        _generateSpark();
        _rigid = GetComponent<Rigidbody2D>();
        // _dir is used as given, so its length scales the speed: (2, 0) at speed 3 gives velocity
        // (6, 0).
        _rigid.velocity = _dir * _speed;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "ground" || other.gameObject.tag == "outofscene")
        {
            DestroyObject(gameObject);
        }
        // The destroy takes effect at the end of the frame, so this spark still uses the bullet's
        // position.
        if (other.gameObject.tag == "ground")
        {
            _generateSpark();
        }
    }

    void _generateSpark()
    {
        GameObject _sparkClone;
        _sparkClone = Instantiate(_spark);
        _sparkClone.transform.position = transform.position;
        // Level 2 sparks spawn at triple scale.
        if (OwnPrefabs._curLevel == 2)
        {
            _sparkClone.transform.localScale = new Vector3(3f, 3f, 3f);
        }
    }
}
