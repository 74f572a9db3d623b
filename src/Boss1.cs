using UnityEngine;

/// <summary>
/// Level 1's boss: the fight starts when the camera's right edge reaches it; BossManager sends the
/// waves while it lasts.
/// </summary>
public class Boss1 : Boss
{
    public override void KUpdate()
    {
        base.KUpdate();
        if (!_isAollowed && !_isDead && CameraManager._instance._getRightPos() > transform.position.x)
        {
            CameraManager._instance._stop();
            CameraManager._instance._canMove = false;
            CharacterManager._instance._stopOnBoss();
            _startFight();
        }
    }
}
