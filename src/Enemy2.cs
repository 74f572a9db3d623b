/*
 * Drives a walker enemy. While alive and attacking, each frame sets its velocity to _moveVel to
 * the left and plays the walk clip on "cha". On death it is knocked upward. After _deleteObject,
 * it waits two seconds, spawns the item chosen by _itemType at its position and removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy2 : Enemy{

    public int _dropItemType = 0;
    public GameObject[] _item;
    public float _moveVel = 3f;
    /// <summary>
    /// Indexes _item when the drop is spawned; it must be a valid index into that array.
    /// </summary>
    public int _itemType;
    
    // Use this for initialization
    void Start () {
        KStart();
    }
    
    // Update is called once per frame
    void Update () {
        KUpdate();
    }

    public override void KStart()
    {
        base.KStart();
    }
    public override void KUpdate(){

        if (!_isDead){
            if (_isAttacking)
            {
                // Velocity is overwritten every frame, so the walk speed stays constant.
                _rigid.velocity = new Vector2(-_moveVel, 0);
                _changeObject("cha");
                _chaAnimator.Play("walk");
            }
        }
    }

    public override void _die(Vector2 _bDir)
    {
        base._die(_bDir);
        // 리지드바디 최소 -5 최대 7
        Vector2 _dir = _bDir / Vector2.Distance(_bDir, new Vector2(0f, 0f));
        // The impulse is 2 × the unit hit direction horizontally plus 7 upward. For example, _bDir
        // (4, 0) gives (2, 7).
        _rigid.AddForce(new Vector2(_dir.x * 2, 7), ForceMode2D.Impulse);
        _deadStep1();
    }
    public override void _deleteObject()
    {
        base._deleteObject();
        var _speed = _rigid.velocity;
        // Only horizontal motion is cleared; vertical velocity is kept.
        _speed.x = 0;
        _rigid.velocity = _speed;
        StartCoroutine(_deadStep2());
    }

    void _deadStep1(){
        _changeObject("cha");
        _chaAnimator.Play("die_step1");
    }

    IEnumerator _deadStep2(){
        _chaAnimator.Play("die_step2");
        yield return new WaitForSeconds(2f);
        GameObject _tempItem = Instantiate(_item[_itemType]);
        _tempItem.transform.position = transform.position;
        // The spawned item's collider is switched on before the walker disappears.
        _tempItem.GetComponent<Collider2D>().enabled = true;
        DestroyObject(gameObject);
    }

}
