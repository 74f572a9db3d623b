/*
 * Base behaviour for enemies. KStart finds the child parts by name, and KUpdate turns the target's
 * offset into one of several aim directions and faces the sprite. The public methods swap the
 * visible parts, take or drop a target, and record death. KStart and KUpdate are virtual and are
 * not Unity message names, so something else must call them, with KStart first because it sets the
 * rigidbody and part fields. Subclasses can override the virtual members; the base _deleteObject
 * does nothing.
 */
using UnityEngine;

public class Enemy : MonoBehaviour 
{
    public GameObject _body;
    public GameObject _leg;
    public GameObject _cha;
    public tk2dSpriteAnimator _bodyAnimator;
    public tk2dSpriteAnimator _legAnimator;
    public tk2dSpriteAnimator _chaAnimator;
    public GameObject _bullet1;
    public GameObject _target;
    public Rigidbody2D _rigid;
    public Vector2 _enemyDir;
    public bool _isAttacking;
    public bool _isDead;
    /// <summary>
    /// Types 2 and 3 aim with a signed horizontal direction; every other type keeps x at 1 and
    /// flips the transform's scale instead.
    /// </summary>
    public int _type;

	// Use this for initialization
	public virtual void KStart () 
    {
        _target = null;
        _enemyDir = new Vector2(0, 0);
        _rigid = GetComponent<Rigidbody2D>();
		// Children named body, leg and cha fill the matching part and animator fields, and other
		// names are skipped. A part without a tk2dSpriteAnimator gets a null animator.
		for(int i = 0;i < transform.childCount; i++)
		{
            GameObject _goTmp = transform.GetChild(i).gameObject;
            tk2dSpriteAnimator _goAni = _goTmp.GetComponent<tk2dSpriteAnimator>();
			switch(_goTmp.name)
		    {
		        case "body":
			        _body = _goTmp;
                    _bodyAnimator = _goAni;
			        break;
		        case "leg":
			        _leg = _goTmp;
                    _legAnimator = _goAni;
			        break;
		        case "cha":
			        _cha = _goTmp;
                    _chaAnimator = _goAni;
			        break;
 		    }
		}
	}
	
	// Update is called once per frame
	public virtual void KUpdate () 
    {
        if (!_isDead)
        {
            if (_target != null && _isAttacking)
            {
                Vector2 _vec = _target.transform.position - transform.position;
                // Sectors use a 2:1 ratio. An offset of (6, 2) gives a horizontal aim because 6 >
                // 4; (1, 4) gives a vertical aim because 2 < 4; (3, 2) meets neither test, so the
                // aim is diagonal.
                if (Mathf.Abs(_vec.x) > 2 * Mathf.Abs(_vec.y))
                {
                    _enemyDir = new Vector2(1, 0);
                }
                else if (Mathf.Abs(_vec.x) * 2 < Mathf.Abs(_vec.y))
                {
                    // A y offset of exactly zero counts as upward.
                    if (_vec.y >= 0)
                    {
                        _enemyDir = new Vector2(0, 1);
                    }
                    else if (_vec.y < 0)
                    {
                        _enemyDir = new Vector2(0, -1);
                    }
                }
                else
                {
                    if (_vec.y >= 0)
                    {
                        _enemyDir = new Vector2(1, 1);
                    }
                    else if (_vec.y <= 0)
                    {
                        _enemyDir = new Vector2(1, -1);
                    }
                }
                // Horizontal and diagonal aims have x of 1; purely vertical aims skip all facing
                // logic.
                if (_enemyDir.x == 1)
                {
                    if (_type == 2 || _type == 3) 
                    {
                        // For example, an offset of (-6, 2) turns the horizontal aim into (-1, 0).
                        if (_vec.x < 0)
                        {
                            _enemyDir.x = -1;
                        }
                    }
                    else
                    {
                        // Scale x becomes negative when the target is at or to the right of the
                        // enemy and positive when it is to the left, while aim x stays 1.
                        if (_vec.x >= 0)
                        {
                            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
                        }
                        else if (_vec.x < 0)
                        {
                            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
                        }
                    }
                }
            }
        }
	}

    /// <summary>
    /// "sep" shows body and leg and hides cha, and "cha" does the reverse. Any other string changes
    /// nothing, and parts that were never found are skipped.
    /// </summary>
    public void _changeObject(string _method)
    {
        if (_method == "sep")
        {
            if (_body)
            {
                _body.SetActive(true);
            }
            if(_leg)
            {
                _leg.SetActive(true);
            }
            if(_cha)
            {
                _cha.SetActive(false);
            }
        }
        else if (_method == "cha")
        {
            if (_body)
            {
                _body.SetActive(false);
            }
            if (_leg)
            {
                _leg.SetActive(false);
            }
            if (_cha)
            {
                _cha.SetActive(true);
            }
        }
    }

    public virtual void _setTarget(GameObject target)
    {
        // An enemy already attacking a non-null target keeps it. A flag set to attacking with no
        // target still accepts one here.
        if (!_isAttacking || _target == null)
        {
            _target = target;
            _isAttacking = true;
        }
    }

    public virtual void _lostTarget()
    {
        // Aiming in KUpdate stops, but _enemyDir keeps its last value.
        _target = null;
        _isAttacking = false;
    }

    public virtual void _die(Vector2 _bDir)//enemy die, with bullet dir as parameter
    {
        // Setting _isDead stops all aiming in KUpdate. The base ignores _bDir, and score and audio
        // run on each call.
        _isDead = true;
        GamePlayUIManager._instance._plusScoreFrom("enemy");
        AudioManager._instance._playEnemyDieAudio();
    }

    public virtual void _deleteObject()
    {
    }
}
