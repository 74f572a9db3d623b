using System.Collections;
using UnityEngine;

/// <summary>
/// What the three bosses share: once the fight starts the boss fires at the hero every _shootDelay
/// seconds; each hero bullet takes one of its _hitCount hits, and the last kills it and wins the level.
/// </summary>
public class Boss : Enemy
{
    public bool _isAollowed = false;
    public int _hitCount = 10;
    public float _shootDelay = 2f;
    public float _bulletSpeed = 5f;
    private GameObject _shootPos;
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
        _shootPos = gameObject;
        for (int i = 0; i < _cha.transform.childCount; i++)
        {
            if (_cha.transform.GetChild(i).gameObject.name == "shoot_pos")
            {
                _shootPos = _cha.transform.GetChild(i).gameObject;
            }
        }
    }

    public override void KUpdate()
    {
        if (!_isDead && _isAollowed && _canFire && CharacterManager._instance._character != null)
        {
            _canFire = false;
            StartCoroutine(_shootBullet());
        }
    }

    /// <summary>
    /// The hero, held back on the way to the boss, may move and shoot again.
    /// </summary>
    public void _startFight()
    {
        _isAollowed = true;
        CharacterManager._instance._setAllowed(true);
        _chaAnimator.Play("idle");
    }

    IEnumerator _shootBullet()
    {
        GameObject __bullet = Instantiate(_bullet1);
        EnemyBullet __bulletScript = __bullet.GetComponent<EnemyBullet>();
        Vector2 __delta = CharacterManager._instance._character.transform.position - _shootPos.transform.position;

        __bulletScript._speed = _bulletSpeed;
        __bullet.transform.position = _shootPos.transform.position;
        __bulletScript._fireFromBoss(__delta.normalized);
        _chaAnimator.Play("shoot");

        yield return new WaitForSeconds(_shootDelay);
        _canFire = true;
    }

    /// <summary>
    /// Hits count only while the fight lasts.
    /// </summary>
    public override void _die(Vector2 _bDir)
    {
        if (!_isAollowed)
        {
            return;
        }
        _hitCount--;
        if (_hitCount > 0)
        {
            return;
        }
        base._die(_bDir);
        _chaAnimator.Play("die");
        CharacterManager._instance._win();
        CharacterManager._instance._winPose();
    }
}
