using System.Collections;
using UnityEngine;

/// <summary>
/// Level 2's boss: it talks for _talkTime seconds once the train has gone, then fights.
/// </summary>
public class Boss2 : Boss
{
    public float _talkTime = 3f;

    public void startTalking()
    {
        _chaAnimator.Play("talk");
        StartCoroutine(_talk());
    }

    IEnumerator _talk()
    {
        yield return new WaitForSeconds(_talkTime);
        _startFight();
    }
}
