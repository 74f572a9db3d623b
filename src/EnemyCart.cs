/*
 * Controls a cart that enters from the right, carries a wood-throwing rider and then leaves. _init
 * must be called before the first Update, because _checkAppear uses the Rigidbody2D that _init
 * fetches. Once the cart is inside the screen's right edge, it matches the camera's speed and
 * raises _createEnemy1b once. A coroutine throws wood every _throwDelay seconds until _woodCount
 * runs out. The cart then speeds up relative to the camera and is destroyed after leaving through
 * the "Right" trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyCart : MonoBehaviour
{
    private int _woodCount;
    private bool _appear, _disappear;
    private Rigidbody2D _rigid;
    private GameObject _cart, _enemyInCart;
    private float _throwDelay = 3f, _disappearSpeed = 2f;
    private float _appearSpeed = 5f;

    public void _init(){
        // Difficulty 0, 1 and 2 give 3, 4 and 5 throws; any other value keeps 3.
        _woodCount = 3;
        if (OwnPrefabs._difficulty == 0){
            _woodCount = 3;
        }else if (OwnPrefabs._difficulty == 1){
            _woodCount = 4;
        }else if(OwnPrefabs._difficulty == 2){
            _woodCount = 5;
        }
        _appear = true;
        _rigid = GetComponent<Rigidbody2D>();
        _rigid.velocity = new Vector2(_appearSpeed, 0);

        // 지형하고의 충돌을 예외한다.
        Collider2D _col;
        // Stops every solid collider on the cart from colliding with the camera's _rightForCha
        // collider.
        foreach (Collider2D _collider in transform.GetComponents<Collider2D>())
        {
            if (!_collider.isTrigger)
            {
                _col = CameraManager._instance._rightForCha.GetComponent<Collider2D>();
                Physics2D.IgnoreCollision(_collider, _col, true);
            }
        }

        // 친구들 설정
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.name== "cart")
            {
                _cart = transform.GetChild(i).gameObject;
            }else if (transform.GetChild(i).gameObject.name== "enemyoncart")
            {
                _enemyInCart = transform.GetChild(i).gameObject;
                // Keeps the rider still until its first throw plays an animation.
                _enemyInCart.GetComponent<tk2dSpriteAnimator>().Stop();
            }
        }

        Vector3 _right = CameraManager._instance._mainCam.ViewportToWorldPoint(new Vector3(1f, 0.5f, 0f));
        Vector3 _pos = transform.position;
        // Starts the cart one half-width beyond the right screen edge.
        _pos.x = _right.x + _halfWidth();
        transform.position = _pos;

        startThrow();
    }

    private float _halfWidth(){
        return _cart.GetComponent<tk2dSprite>().GetBounds().size.x / 2f * _cart.transform.localScale.x;
    }

    void Start(){

    }

    void Update(){
        _checkAppear();
    }
    
    private void _checkAppear()
    {
        if (_appear && !_disappear)
        {
            Vector3 _right = CameraManager._instance._mainCam.ViewportToWorldPoint(new Vector3(1f, 0.5f, 0f));
            Vector3 _cPos = transform.position;
            Vector3 _cSpeed = _rigid.velocity;
            if (_right.x > _cPos.x)
            {
                // The velocity changes right after this check, so matching the camera and creating
                // the enemy happen only once.
                if (_cSpeed.x == _appearSpeed)
                {
                    _cSpeed.x = CameraManager._instance._rigidCam.velocity.x;
                    _rigid.velocity = _cSpeed;
                    _createEnemy();
                }
            }
            if (_woodCount == 0){
                _disappear = true;
                Vector3 __speed = _rigid.velocity;
                // The cart moves _disappearSpeed faster than the camera so it drifts off to the
                // right.
                __speed.x = CameraManager._instance._rigidCam.velocity.x + _disappearSpeed;
                _rigid.velocity = __speed;
            }
        }
    }
    public event System.Action _createEnemy1b;
    private void _createEnemy()
    {
        if (_createEnemy1b != null)
        {
            _createEnemy1b();
        }
    }

    private void startThrow(){
        StartCoroutine(_throw());
    }

    IEnumerator _throw(){
        yield return new WaitForSeconds(_throwDelay);
        _enemyInCart.GetComponent<EnemyInCart>()._throwWood();
        _woodCount--;
        if (_woodCount > 0){
            // For example, a count of 4 gives throws at 3, 6, 9 and 12 s, after which the count is
            // 0 and _checkAppear starts the exit.
            StartCoroutine(_throw());
        }
    }

    // 멀티
    public int getWoodCount(){
        return _woodCount;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "outofscene" && other.gameObject.name== "Right")
        {
            // The cart is destroyed only if it exits on the far side of that trigger.
            if (other.gameObject.transform.position.x < transform.position.x){
                DestroyObject(gameObject);
            }
        }
    }
}
