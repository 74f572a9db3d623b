/*
 * An enemy of type 4 that pops up in a window, fires one aimed bullet at its target, then hides
 * and reappears in a loop until it dies. _setTarget shows the sprite and starts _appear, which
 * allows firing after one second. _checkEnemyDir, run each update, fires only while the enemy lies
 * horizontally between the camera's left and right edges, and clears _canFire so that only one
 * _shootBullet runs. After the shoot delay, _disappear hides the enemy and calls _appear again to
 * restart the cycle, and each step is skipped once _isDead is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyInTrain : Enemy
{
    public Collider2D _trigger;
    private bool _canFire;
    private GameObject _shootPos;
    /// <summary>
    /// These defaults match difficulty 0; KStart overrides them for difficulty 1 and 2, so a higher
    /// difficulty shortens the delay and speeds up the bullets.
    /// </summary>
    private float _shootDelay = 3f;
    private float _bulletSpeed = 8f;
    private bool _isAppeared = false;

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

        _type = 4;
        // Scans only the direct children of the character object; if more than one child matches,
        // the later child wins.
        for (int i = 0; i < _cha.transform.childCount; i++)
        {
            GameObject _temp = _cha.transform.GetChild(i).gameObject;
            if (_temp.name == "shoot_pos" || _temp.name == "fire_pos")
            {
                _shootPos = _temp;
            }
        }
        _isAttacking = true;

        if( OwnPrefabs._difficulty == 0 ){
            _shootDelay = 3f;
            _bulletSpeed = 8f;
        }else if( OwnPrefabs._difficulty == 1 ){
            _shootDelay = 2.5f;
            _bulletSpeed = 10f;
        }else if( OwnPrefabs._difficulty == 2 ){
            _shootDelay = 2.0f;
            _bulletSpeed = 12f;
        }
    }
    public override void KUpdate()
    {
        base.KUpdate();

        if (!_isDead)
        {
            _checkEnemyDir();
        }
    }

    public override void _setTarget(GameObject target)
    {
        base._setTarget(target);

        // SetEnable hides the enemy only through alpha and leaves _cha active, so this branch runs
        // just once; later calls only change the target.
        if (!_cha.activeSelf)
        {
            _cha.SetActive(true);
            _isAppeared = true;
            StartCoroutine(_appear());
        }
    }
    
    void _checkEnemyDir()
    {
        if (_canFire && _isAttacking)
        {
            if (_target != null)
            {
                if (transform.position.x > CameraManager._instance._getLeftPos())
                {
                    if (transform.position.x < CameraManager._instance._getRightPos())
                    {
                        // Cleared before shooting so later frames skip this branch; it becomes
                        // true again only at the end of the next _appear.
                        _canFire = false;
                        _setEnemyDir();
                        StartCoroutine(_shootBullet());
                    }
                }
            }
        }
    }

    void SetEnable(bool value)
    {
        Color _temp = Color.white;
        if (!value)
        {
            _temp.a = 0f;
            _trigger.enabled = false;
        }
        else
        {
            _trigger.enabled = true;
        }

        // The hidden state is a fully transparent white sprite with the trigger collider off.
        _cha.GetComponent<tk2dSprite>().color = _temp;
    }

    IEnumerator _appear()
    {
        SetEnable(true);

        _chaAnimator.Play("window_appear");
        yield return new WaitForSeconds(1f);


        if (!_isDead) _canFire = true;
    }

    IEnumerator _disappear()
    {
        if (!_isDead) _chaAnimator.Play("window_out");
        yield return new WaitForSeconds(0.5f);
        if (!_isDead) SetEnable(false);
        yield return new WaitForSeconds(0.5f);
        if (!_isDead) StartCoroutine(_appear());
    }

    IEnumerator _shootBullet()
    {
        GameObject _bullet = Instantiate(_bullet1);
        _bullet.transform.localScale = new Vector3(3f, 3f, 3f);
        EnemyBullet _bulletScript = _bullet.GetComponent<EnemyBullet>();
        Vector2 _delta = _target.transform.position - _shootPos.transform.position;
        // Dividing the offset by its length gives a unit direction; for example, an offset of (3,
        // 4) has distance 5 and gives (0.6, 0.8).
        Vector2 _dir = _delta / Vector2.Distance(_target.transform.position, _shootPos.transform.position);
        _bulletScript._speed = _bulletSpeed;

        _bullet.transform.position = _shootPos.transform.position;

        // Pointing the bullet's local right axis along the direction turns it to face the target.
        _bullet.transform.right = new Vector3(_dir.x, _dir.y, _bullet.transform.right.z);

        // Level 2 uses the bullet's horse firing mode, and every other level uses the normal one.
        if (OwnPrefabs._curLevel == 2)
        {
            _bulletScript._fireOnHorse();
        }
        else
        {
            _bulletScript._fire();
        }

        // One full cycle is this delay plus one second to disappear and one second to appear
        // again, so at difficulty 0 the enemy shoots once every 5 seconds.
        yield return new WaitForSeconds(_shootDelay);
        StartCoroutine(_disappear());
    }
    void _setEnemyDir()
    {
        // _enemyDir components are compared exactly with 0, 1 and -1, so any other x value plays
        // no direction clip.
        if (_enemyDir.x == 0f)
        {
            _idleDir();
        }
        else if (_enemyDir.x == 1f)
        {
            _backwardDir();
        }
    }

    public override void _die(Vector2 _bDir)
    {
        base._die(_bDir);
        _chaAnimator.Play("window_die");

        // The object is destroyed one second after the death animation starts.
        StartCoroutine(_deadStep1());
    }

    public IEnumerator _deadStep1()
    {
        yield return new WaitForSeconds(1f);

        Destroy(gameObject);
    }

    void _backwardDir()
    {
        if (_enemyDir.y == 1f)
        {
            _chaAnimator.Play("window_backupward");
        }
        else if (_enemyDir.y == 0f)
        {
            _chaAnimator.Play("window_backward");
        }
        else if (_enemyDir.y == -1f)
        {
            _chaAnimator.Play("window_backdownward");
        }
        _chaAnimator.Stop();
    }

    void _idleDir()
    {
        // For a level idle direction (y of 0) no clip is played, only Stop.
        if (_enemyDir.y == 1f)
        {
            _chaAnimator.Play("window_upward");
        }
        else if (_enemyDir.y == 0f)
        {

        }
        else if (_enemyDir.y == -1f)
        {
            _chaAnimator.Play("window_downward");
        }
        _chaAnimator.Stop();
    }
}
