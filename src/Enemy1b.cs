/*
 * Drives a mounted enemy that rides across the screen and fires at the player. KStart finds the
 * horse, the trigger collider and the shoot point among its children. It then calls init, which
 * places the rider just beyond the left or right screen edge and sets a horizontal velocity. Each
 * frame, KUpdate refreshes the target, poses the body animation for the eight-way _enemyDir and
 * fires from on screen, at most once per _bulletDelay. On death, the horse is detached and
 * animated. After 1.5 s the _removeEnemy event is raised and both horse and rider are destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy1b : Enemy {
    /// <summary>
    /// Read only once, in init during KStart, so it must be set before Start runs.
    /// </summary>
    public bool _isLeft;
    private float _speed = 5f;
    private float _bulletDelay = 2.5f;
    private float _bulletSpeed = 5f;
    private GameObject _horse, _shootPos;
    private bool _canFire = true;
    private Collider2D _collider;
    private tk2dSpriteAnimator _horseAnimator;
    
    void Start()
    {
        KStart();
    }
    void Update(){
        KUpdate();
    }

    public override void KStart(){
        base.KStart();

        for (int i = 0; i < transform.childCount; i++){
            if (transform.GetChild(i).gameObject.name == "horse"){
                _horse = transform.GetChild(i).gameObject;
                _horseAnimator = _horse.GetComponent<tk2dSpriteAnimator>();
            }else if (transform.GetChild(i).gameObject.name == "trigger"){
                // The collider is on the first child of "trigger"; it becomes solid when the enemy
                // dies.
                _collider = transform.GetChild(i).GetChild(0).gameObject.GetComponent<Collider2D>();
            }else if (transform.GetChild(i).gameObject.name == "body"){
                // The first child of "body" serves as the muzzle.
                _shootPos = transform.GetChild(i).GetChild(0).gameObject;
            }
        }
        _rigid = GetComponent<Rigidbody2D>();
        init();
    }

    public override void KUpdate(){

        #region 멀티//
        // 타겟이 있나 확인
        if (_target == null && CharacterManager._instance._character != null){
            _target = CharacterManager._instance._character;
        }
        #endregion

        base.KUpdate();
        if (!_isDead && _target != null){
            if (_isAttacking){
                if (_enemyDir == new Vector2(0, 1)){
                    _bodyAnimator.Play("body_shoot_upward");
                }else if (_enemyDir == new Vector2(0, -1)){
                    _bodyAnimator.Play("body_shoot_downward");
                }else if (_enemyDir == new Vector2(1, 1)){
                    _bodyAnimator.Play("body_shoot_upforward");
                }else if (_enemyDir == new Vector2(1, 0)){
                    _bodyAnimator.Play("body_shoot_forward");
                }else if (_enemyDir == new Vector2(1, -1)){
                    _bodyAnimator.Play("body_shoot_downforward");
                }else if (_enemyDir == new Vector2(-1, 1)){
                    _bodyAnimator.Play("body_shoot_backupward");
                }else if (_enemyDir == new Vector2(-1, 0)){
                    _bodyAnimator.Play("body_shoot_backward");
                }else if (_enemyDir == new Vector2(-1, -1)){
                    _bodyAnimator.Play("body_shoot_backdownward");
                }
                // Stopping right after choosing the clip leaves the body posed toward the target
                // rather than animating.
                _bodyAnimator.Stop();

                // Shots start only while x lies strictly between the camera's left and right
                // positions.
                if (transform.position.x < CameraManager._instance._getRightPos()){
                    if (transform.position.x > CameraManager._instance._getLeftPos()){
                        if (_canFire){
                            _canFire = false;
                            StartCoroutine(_shootBullet());
                        }
                    }
                }
            }
        }
    }

    IEnumerator _shootBullet(){
        GameObject __bullet = Instantiate(_bullet1);
        // These bullets are always enlarged to scale 3, use speed 5 and are launched through
        // _fireOnHorse.
        __bullet.transform.localScale = new Vector3(3, 3, 3);
        EnemyBullet __bulletScript = __bullet.GetComponent<EnemyBullet>();

        Vector2 __delta = _target.transform.position - _shootPos.transform.position;
        Vector2 __dir = __delta.normalized;

        __bulletScript._speed = _bulletSpeed;
        __bullet.transform.position = _shootPos.transform.position;
        __bullet.transform.right = new Vector3(__dir.x, __dir.y, __bullet.transform.right.z);
        __bulletScript._fireOnHorse();

        yield return new WaitForSeconds(_bulletDelay);
        _canFire = true;

    }


    public void SetIsLeft(bool _value){
        _isLeft = _value;
    }
    public void SetIsLeft(int _value)
    {
        // Only 1 means left; 0, 2 or any other value means right.
        if (_value == 1)
        {
            _isLeft = true;
        }
        else{
            _isLeft = false;
        }
    }
    public void init(){
        _isAttacking = true;
        // Sets _type to 3.
        _type = 3;

        // Viewport x 0 and 1 at mid-height give the world-space left and right screen edges.
        Vector3 __left = CameraManager._instance._mainCam.ViewportToWorldPoint(new Vector3(0f, 0.5f, 0f));
        Vector3 __right = CameraManager._instance._mainCam.ViewportToWorldPoint(new Vector3(1f, 0.5f, 0f));
        Vector3 __pos = transform.position;

        if (_isLeft){
            // Places the rider one half-width outside the left edge. For example, an edge at -10
            // and a half-width of 1.5 give x = -11.5. From the left, the velocity adds the
            // character's horse speed to _speed; from the right it is _speed alone.
            __pos.x = __left.x - _halfWidth();
            _rigid.velocity = new Vector2(CharacterManager._instance.getHorseSpeed() + _speed, 0f);
        }else{
            __pos.x = __right.x + _halfWidth();
            _rigid.velocity = new Vector2(_speed, 0f);
        }
        transform.position = __pos;
    }

    private float _halfWidth(){
        // This is half the horse sprite's bounds width scaled by this object's x scale. For
        // example, a width of 4 at scale 0.75 gives 1.5.
        return _horse.GetComponent<tk2dSprite>().GetBounds().size.x / 2f * transform.localScale.x;
    }


    public override void _die(Vector2 _bDir){
        base._die(_bDir);
        _bodyAnimator.Play("die_step1");
        _horseAnimator.Play("horse_dead");

        Vector2 _dir = _bDir.normalized;
        _rigid.gravityScale = 3f;
        // The trigger collider becomes solid and moves to layer 9 so the body can land.
        _collider.isTrigger = false;
        _collider.gameObject.layer = 9;
        _rigid.AddForce(new Vector2(_dir.x * 2, 7), ForceMode2D.Impulse);
        // Unparenting stops the horse from following the falling rider, so it must be destroyed
        // separately in _dieStep1.
        _horse.transform.parent = null;
        StartCoroutine(_dieStep1());
    }
    public override void _deleteObject(){
        base._deleteObject();
        _bodyAnimator.Play("rolling");
    }

    IEnumerator _dieStep1(){
        yield return new WaitForSeconds(1.5f);
        // Subscribers are notified before the horse and rider are destroyed.
        RemoveEnemy();
        DestroyObject(_horse);
        DestroyObject(gameObject);
    }

    public event System.Action _removeEnemy;
    public void RemoveEnemy(){
        if (_removeEnemy != null){
            _removeEnemy();
        }
    }
}
