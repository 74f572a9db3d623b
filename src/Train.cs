/*
 * Moves a train body and the enemies parented under _enemies together by setting their rigidbody x
 * velocities. init places the train at the camera's left edge and moves it at the camera's speed
 * plus 3. startGo spins the wheel animations and speeds the train up from 0 toward 20, and
 * stopTrain halts everything and destroys the enemies. OnTrainOut fires when the train leaves a
 * trigger named Right with the tag outofscene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Train : MonoBehaviour
{
    public GameObject _enemies;

    Rigidbody2D rigid;
    private float _speed = 3f;

    public event System.Action OnTrainOut;

    void Start()
    {

    }

    void Update()
    {

    }

    public void init()
    {
        Vector3 _pos = CameraManager._instance._mainCam.ViewportToWorldPoint(new Vector3(0, 0, 0));
        Vector3 _temp = transform.position;
        _temp.x = _pos.x;
        transform.position = _temp;

        rigid = GetComponent<Rigidbody2D>();
        SetVelocity();
    }

    public void stopTrain()
    {
        // Stopping coroutines first ends any running _Go speed-up, which would otherwise overwrite
        // the zero velocity on its next step.
        StopAllCoroutines();
        SetVelocity(0);
        SetVelEnemies(0);

        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.tag == "wheel")
            {
                transform.GetChild(i).gameObject.GetComponent<tk2dSpriteAnimator>().Stop();
            }
        }
        for (int i = 0; i < _enemies.transform.childCount; i++)
        {
            Destroy(_enemies.transform.GetChild(i).gameObject);
        }
    }

    void SetVelocity()
    {
        // With the camera moving at 5, the train moves at 8 and pulls ahead of the view;
        // SetVelEnemies also runs inside SetVelocity, so here it runs twice with the same value.
        SetVelocity(CameraManager._instance._rigidCam.velocity.x + _speed);
        SetVelEnemies(CameraManager._instance._rigidCam.velocity.x + _speed);
    }

    void SetVelocity(float _val)
    {
        Vector2 _vel = rigid.velocity;
        _vel.x = _val;
        rigid.velocity = _vel;

        // Enemies get the velocity (val, 0), losing any vertical speed, while the train keeps its
        // own y velocity.
        SetVelEnemies(_val);
    }

    void SetVelEnemies(float vel)
    {
        for (int i = 0; i < _enemies.transform.childCount; i++)
        {
            Rigidbody2D _eRigid = _enemies.transform.GetChild(i).gameObject.GetComponent<Rigidbody2D>();
            _eRigid.velocity = new Vector2(vel, 0f);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "outofscene")
        {
            if (other.gameObject.name == "Right")
            {
                if (OnTrainOut != null)
                {
                    OnTrainOut();
                }
            }
        }
    }

    public void startGo()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.tag == "wheel")
            {
                transform.GetChild(i).gameObject.GetComponent<tk2dSpriteAnimator>().Play();
            }
        }
        StartCoroutine(_Go());
    }

    IEnumerator _Go()
    {
        float __speed = 0;
        while (true)
        {
            // Speed rises by 0.3 every 0.1 s; the last value set is about 19.8 after 67 steps
            // (about 6.7 s), and it is an absolute speed, not one relative to the camera.
            yield return new WaitForSeconds(0.1f);
            SetVelocity(__speed);
            __speed += 0.3f;
            if (__speed > 20f)
            {
                break;
            }
        }
    }
}
