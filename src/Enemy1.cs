/*
 * Drives a stationary shooting enemy. KStart finds the "shoot_pos" child under both _body and
 * _cha, then picks gravity and firing values from OwnPrefabs level and difficulty. Each frame,
 * KUpdate calls _checkEnemyDir. While the enemy is attacking, has a target and is horizontally on
 * screen, it poses the animators through _setEnemyDir and starts one _shootBullet coroutine.
 * _canFire limits firing to one shot per _shootDelay. On death, _die launches the body upward.
 * _deleteObject, once called, plays the second death clip and destroys the object after two
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy1 : Enemy
{
    /// <summary>
    /// _shootPos is set just before each shot to whichever of the two shoot positions belongs to
    /// the active sprite.
    /// </summary>
    private GameObject _shootPosBody, _shootPosCha, _shootPos;
    /// <summary>
    /// Applied as the Rigidbody2D gravity scale only when the enemy dies.
    /// </summary>
    private float _gravity;
    public float _shootDelay = 2f;
    public float _bulletSpeed = 2f;
    /// <summary>
    /// Cleared when a shot starts and set again only after the shot's delay has passed.
    /// </summary>
    private bool _canFire = true;


    void Start()
    {
        KStart();
    }

    void Update()
    {
        KUpdate();
    }

    public override void KStart()
    {
        base.KStart();
        // Find shoot pos
        int _i;
        GameObject _children;
        string _childName;
        // If several children are named "shoot_pos", the last one wins; if none is, the field
        // stays null.
        for (_i = 0; _i < _body.transform.childCount; _i++)
        {
            _children = _body.transform.GetChild(_i).gameObject;
            _childName = _children.name;
            if (_childName == "shoot_pos")
            {
                _shootPosBody = _children;
            }
        }
        for (_i = 0; _i < _cha.transform.childCount; _i++)
        {
            _children = _cha.transform.GetChild(_i).gameObject;
            _childName = _children.name;
            if (_childName == "shoot_pos")
            {
                _shootPosCha = _children;
            }
        }

        // Levels 1 to 3 all give 3; any other level leaves _gravity at its default.
        if (OwnPrefabs._curLevel == 1)
        {
            _gravity = 3f;
        }
        else if (OwnPrefabs._curLevel == 2)
        {
            _gravity = 3f;
        }
        else if (OwnPrefabs._curLevel == 3)
        {
            _gravity = 3f;
        }
        // These values replace the inspector values; a difficulty outside 0 to 2 keeps them.
        if (OwnPrefabs._difficulty == 0){
            _shootDelay = 2f;
            _bulletSpeed = 2f;
        }else if (OwnPrefabs._difficulty == 1){
            _shootDelay = 2f;
            _bulletSpeed = 3f;
        }else if (OwnPrefabs._difficulty == 2){
            _shootDelay = 1.5f;
            _bulletSpeed = 4f;
        }
        // Poses the enemy for its starting direction before any shot is fired.
        _setEnemyDir();

    }


    public override void KUpdate()
    {
        base.KUpdate();
        if (!_isDead)
        {
            _checkEnemyDir();
        }
    }

    /// <summary>
    /// Chooses "cha" or "sep" through _changeObject and picks a clip for the current _enemyDir. It
    /// then stops all three animators, so the clips are chosen but not running. Directions with x =
    /// -1 match no branch here, which leaves the previous object and clips in place.
    /// </summary>
    private void _setEnemyDir()
    {
        // 아래||위||앞
        if (_enemyDir.x == 0)
        {
            if (_enemyDir.y == 1)
            {
                _changeObject("cha");
                _chaAnimator.Play("stand_shoot_upward");
            }
            else if (_enemyDir.y == 0)
            {
                _changeObject("sep");
                _bodyAnimator.Play("body_idle");

                _legAnimator.Play("leg_stand");
            }
            else if (_enemyDir.y == -1)
            {
                _changeObject("sep");
                _bodyAnimator.Play("body_shoot_downward");
                _legAnimator.Play("leg_stand");
            }
        }
        else if (_enemyDir.x == 1)
        {
            if (_enemyDir.y == 1)
            {
                _changeObject("sep");
                _bodyAnimator.Play("body_shoot_upforward");
                _legAnimator.Play("leg_stand");
            }
            else if (_enemyDir.y == 0)
            {
                _changeObject("sep");
                _bodyAnimator.Play("body_shoot_forward");
                _legAnimator.Play("leg_stand");
            }
            else if (_enemyDir.y == -1)
            {
                _changeObject("sep");
                _bodyAnimator.Play("body_shoot_downforward");
                _legAnimator.Play("leg_stand");
            }
        }
        // The parameterless Play calls in _checkEnemyDir restart these animators when a shot is
        // actually fired.
        _chaAnimator.Stop();
        _bodyAnimator.Stop();
        _legAnimator.Stop();
    }

    private void _checkEnemyDir()
    {
        if (_isAttacking && _canFire && _target != null)
        {
            // Firing requires x to lie strictly between the camera's left and right positions; y
            // is not checked.
            if (transform.position.x > CameraManager._instance._getLeftPos()){
                if (transform.position.x < CameraManager._instance._getRightPos()){
                    _setEnemyDir();
                    _bodyAnimator.Play();
                    _chaAnimator.Play();
                    // This is cleared before the coroutine starts, so the next frame cannot queue
                    // a second shot.
                    _canFire = false;
                    StartCoroutine(_shootBullet());
                }
            }
        }
    }


    IEnumerator _shootBullet()
    {
        // If neither sprite object is active, the shot uses whichever position the previous shot
        // used.
        if (_body.activeSelf){
            _shootPos = _shootPosBody;
        }else if (_cha.activeSelf){
            _shootPos = _shootPosCha;
        }

        GameObject __bullet = Instantiate(_bullet1);
        // On levels 2 and 3 the bullet is enlarged, and speed and delay are reset on every shot by
        // difficulty. For example, difficulty 1 gives speed 10 and a 2.5 s delay. These overwrite
        // the values chosen in KStart.
        if (OwnPrefabs._curLevel == 2 || OwnPrefabs._curLevel == 3)
        {
            __bullet.transform.localScale = new Vector3(3f, 3f, 3f);
            _bulletSpeed = 8f;
            _shootDelay = 3f;
            if (OwnPrefabs._difficulty == 0){
                _shootDelay = 3f;
                _bulletSpeed = 8;
            }else if (OwnPrefabs._difficulty == 1){
                _shootDelay = 2.5f;
                _bulletSpeed = 10;
            }else if (OwnPrefabs._difficulty == 2){
                _shootDelay = 1.5f;
                _bulletSpeed = 12f;
            }
        }
        EnemyBullet __bulletScript = __bullet.GetComponent<EnemyBullet>();

        Vector2 __delta = _target.transform.position - _shootPos.transform.position;
        // Dividing the offset by its length gives a unit vector. For example, an offset of (3, 4)
        // has length 5, which gives (0.6, 0.8).
        Vector2 __dir = __delta / Vector2.Distance(_target.transform.position, _shootPos.transform.position);

        __bulletScript._speed = _bulletSpeed;
        __bullet.transform.position = _shootPos.transform.position;
        // Turns the bullet so its local x axis points at the target, keeping the current z of
        // transform.right.
        __bullet.transform.right = new Vector3(__dir.x, __dir.y, __bullet.transform.right.z);

        // Level 2 launches through _fireOnHorse and every other level through _fire.
        if (OwnPrefabs._curLevel == 2)
        {
            __bulletScript._fireOnHorse();
        }
        else
        {
            __bulletScript._fire();
        }

        yield return new WaitForSeconds(_shootDelay);

        _canFire = true;
    }




    public override void _deleteObject()
    {
        base._deleteObject();
        _rigid.velocity = new Vector2(0f, 0f);
        StartCoroutine(_deadStep2());
    }

    /// <summary>
    /// Applies the stored gravity and an upward impulse of 7, with horizontal part 2 × the unit hit
    /// direction. For example, _bDir (-3, 0) gives a force of (-2, 7). The code then shows the
    /// first death clip before the base death handling.
    /// </summary>
    public override void _die(Vector2 _bDir)
    {
        // 리지드바디 최소 -5 최대 7
        _rigid.gravityScale = _gravity;
        Vector2 _dir = _bDir / Vector2.Distance(_bDir, new Vector2(0f, 0f));
        _rigid.AddForce(new Vector2(_dir.x * 2f, 7), ForceMode2D.Impulse);
        _deadStep1();
        
        base._die(_bDir);
    }

    public void _deadStep1()
    {
        _changeObject("cha");
        _chaAnimator.Play("die_step1");
    }

    public IEnumerator _deadStep2()
    {
        _chaAnimator.Play("die_step2");
        yield return new WaitForSeconds(2f);
        DestroyObject(gameObject);
    }
}
