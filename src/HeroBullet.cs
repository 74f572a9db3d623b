/*
 * Flies a hero shot at fixed speed and, on touching ground or an out-of-scene trigger, removes its
 * parent object. Each removal refunds ammunition into the shared OwnPrefabs._countHeroBullet
 * counter.
 */
using UnityEngine;

public class HeroBullet : MonoBehaviour 
{
    public Vector2 _dir;
    public Rigidbody2D _rigid;
    public GameObject _spark;
    public float _speed = 3f;//move speed

    void Start()
    {
        // Start resets _dir to world right, overwriting any earlier value.
        _dir = Vector2.right;
    }

    public void fire()
    {
        _generateSpark();
	    _rigid = GetComponent<Rigidbody2D>();
        // _dir is a world direction that the transform's rotation does not affect: (1, 0) at speed
        // 3 gives velocity (3, 0).
        _rigid.velocity = _dir * _speed;
    }

	// Update is called once per frame
	void Update () 
    {
	
	}

    void _generateSpark()
    {
        GameObject _sparkClone;
        _sparkClone = Instantiate(_spark);
        _sparkClone.transform.position = transform.position;
        // Levels 2 and 3 get triple-scale sparks.
        if (OwnPrefabs._curLevel == 2 || OwnPrefabs._curLevel == 3)
        {
            _sparkClone.transform.localScale = new Vector3(3f, 3f, 3f);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "ground" || other.gameObject.tag == "outofscene")
        {
            _deleteThis();//destroy the object directly
        }
        if (other.gameObject.tag == "ground")
        {
            _generateSpark();
        }
    }
    public void _deleteThis()
    {
        // The bullet sits under a parent, and that whole parent is removed.
        DestroyObject(transform.parent.gameObject);
        // Refunds stop once the counter reaches 3. Weapon w2 adds 0.5 and others add 1, so from
        // 2.5 a normal removal gives 3.5 and later ones add nothing.
        if (OwnPrefabs._countHeroBullet < 3f)
        {
            if (CharacterManager._instance._weapon == "w2")
            {
                OwnPrefabs._countHeroBullet += 0.5f;
            }
            else 
            {
                OwnPrefabs._countHeroBullet += 1f;
            }
        }
    }
}
