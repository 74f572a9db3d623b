/*
 * Drives an enemy that appears, fires a single aimed bullet and leaves. KStart gets the
 * GameManager by tag, takes its character as the target and finds shoot positions under _body and
 * _cha. On the first attacking frame, _checkEnemyDir plays the entry clip and starts _appear,
 * which enables firing after one second. One shot is then fired. After _shootDelay, _disappear
 * plays the exit clip and destroys the object if the enemy is still alive. _canFire becomes true
 * only inside _appear, and _appear runs once per instance, so each instance fires at most one
 * bullet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy1a : Enemy
{
    /// <summary>
    /// Starts false, so no shot can happen before _appear has waited its second.
    /// </summary>
    private bool _canFire;
    /// <summary>
    /// Set the first time the enemy attacks, so the entry clip and _appear run once.
    /// </summary>
    private bool _isAppeared;
    private GameObject _shootPosBody, _shootPosCha, _shootPos;
    private GameManager _gameManager;
    public float _shootDelay = 2f;
    public float _bulletSpeed = 2f;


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
        _gameManager = GameObject.FindWithTag("gamemanager").GetComponent<GameManager>();

        // 타겟 설정
        _target = _gameManager._characterManager._character;
        // 슛 포지션 설정
        int _i;
        GameObject _children;
        string _childName;
        for (_i = 0; _i < _body.transform.childCount; _i++)
        {
            _children = _body.transform.GetChild(_i).gameObject;
            _childName = _children.name;
            // The body shoot point may be named either "shoot_pos" or "fire_pos"; the last match
            // wins.
            if (_childName == "shoot_pos" || _childName == "fire_pos")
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
        
    }
    
    public override void KUpdate()
    {
        base.KUpdate();
        if(!_isDead){
            _checkEnemyDir();
        }
    }

    private void _checkEnemyDir()
    {
        // 타겟이 있는지 
        if (_target == null && _gameManager._characterManager._character != null){
            _target = _gameManager._characterManager._character;
        }

        // 공격 중이면 출력
        if(_isAttacking && !_isAppeared)
        {
            _chaAnimator.Play("sh_enter");
            _isAppeared = true;
            StartCoroutine(_appear());
        }

        if (_isAttacking && _canFire && _target != null)
        {

            // Poses the sprite toward the target before the bullet is created.
            _setEnemyDir();
            
            _canFire = false;
            StartCoroutine(_shootBullet());
        }
    }

    
    IEnumerator _appear()
    {
        yield return new WaitForSeconds(1f);
        _canFire = true;
    }
    IEnumerator _disappear()
    {
        _chaAnimator.Play("sh_out");
        yield return new WaitForSeconds(1f);
        // If the enemy was killed during the exit clip, the object is not destroyed here; the
        // death sequence removes it instead.
        if(!_isDead){
            DestroyObject(gameObject);
        }
    }
    IEnumerator _shootBullet()
    {
        if (_body.activeSelf)
        {
            _shootPos = _shootPosBody;
        }
        else if (_cha.activeSelf)
        {
            _shootPos = _shootPosCha;
        }

        GameObject __bullet = Instantiate(_bullet1);
        EnemyBullet __bulletScript = __bullet.GetComponent<EnemyBullet>();

        Vector2 __delta = _target.transform.position - _shootPos.transform.position;
        // The offset is divided by its length to give a unit aim vector. For example, an offset of
        // (6, 8) becomes (0.6, 0.8).
        Vector2 __dir = __delta / Vector2.Distance(_target.transform.position, _shootPos.transform.position);

        __bulletScript._speed = _bulletSpeed;
        __bullet.transform.position = _shootPos.transform.position;
        __bullet.transform.right = new Vector3(__dir.x, __dir.y, __bullet.transform.right.z);
        __bulletScript._fire();

        yield return new WaitForSeconds(_shootDelay);
        // Exit starts only after the full shot delay, and only if the enemy survived it.
        if(!_isDead){
            StartCoroutine(_disappear());
        }
    }

    /// <summary>
    /// Always uses the "cha" sprite. When x is ±1, the clip depends on whether the target lies on
    /// the side the sprite faces. A negative localScale.x means the sprite is mirrored, so x = 1
    /// then counts as backward and x = -1 as forward. The animator is stopped afterward, leaving
    /// the chosen clip posed.
    /// </summary>
    private void _setEnemyDir()
    {
        _changeObject("cha");

        if (_enemyDir.x == 0)
        {
            _idleDir();
        }
        else if (_enemyDir.x == 1)
        {
            if (transform.localScale.x < 0)
            {
                _backwardDir();
            }
            else
            {
                _forwardDir();
            }
        }
        else if (_enemyDir.x == -1)
        {
            if (transform.localScale.x < 0)
            {
                _forwardDir();
            }
            else
            {
                _backwardDir();
            }
        }

        _chaAnimator.Stop();
    }
    private void _forwardDir()
    {
        if (_enemyDir.y == 1)
        {
            _chaAnimator.Play("sh_shoot_upforward");
        }
        else if (_enemyDir.y == 0)
        {
            _chaAnimator.Play("sh_shoot_forward");
        }
        else if (_enemyDir.y == -1)
        {
            _chaAnimator.Play("sh_shoot_downforward");
        }
    }
    private void _backwardDir()
    {

        if (_enemyDir.y == 1)
        {
            _chaAnimator.Play("sh_shoot_upbackward");
        }
        else if (_enemyDir.y == 0)
        {
            _chaAnimator.Play("sh_shoot_backward");
        }
        else if (_enemyDir.y == -1)
        {
            _chaAnimator.Play("sh_shoot_downbackward");
        }
    }
    private void _idleDir()
    {

        if (_enemyDir.y == 1)
        {
            _chaAnimator.Play("sh_shoot_upward");
        }
        else if (_enemyDir.y == 0)
        {
            _chaAnimator.Play("sh_idle");
        }
        else if (_enemyDir.y == -1)
        {
            _chaAnimator.Play("sh_shoot_downward");
        }
    }


    public override void _deleteObject()
    {
        base._deleteObject();
        _rigid.velocity = new Vector2(0f, 0f);
        StartCoroutine(_deadStep2());
    }

    public override void _die(Vector2 _bDir)
    {
        // Moves the dying sprite to the "middle_layer" sorting layer.
        var script = _cha.GetComponent<tk2dSprite>();
        script.SortingLayerName = "middle_layer";
        // 리지드바디 최소 -5 최대 7
        Vector2 _dir = _bDir.normalized;
        _rigid.gravityScale = 3f;
        // This is an upward impulse of 7 plus a horizontal push of 2 × the unit hit direction. For
        // example, _bDir (5, 2) gives about (1.86, 7).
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
