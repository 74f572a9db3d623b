using System.Collections;
using UnityEngine;

/// <summary>
/// Level 3's boss: it walks into the right quarter of the view, then fights.
/// </summary>
public class Boss3 : Boss
{
    public float _enterSpeed = 3f;

    public void _enterScene()
    {
        _chaAnimator.Play("walk");
        StartCoroutine(_enter());
    }

    IEnumerator _enter()
    {
        float _target = CameraManager._instance._getRightPos() - CameraManager._instance._getWidth() / 4;
        while (transform.position.x > _target)
        {
            _rigid.velocity = new Vector2(-_enterSpeed, 0);
            yield return null;
        }
        _rigid.velocity = new Vector2(0, 0);
        _startFight();
    }
}
