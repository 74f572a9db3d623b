/*
 * Spawns pairs of attacking enemies in level 1 while the first boss is allowed to act, is alive
 * and the game is not over. Update starts one wave coroutine at a time, guarded by a flag that
 * stays set for five seconds. Each wave alternates between the left pair and the right pair of
 * spawn points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossManager : MonoBehaviour 
{
    public static BossManager _instance;
    public Boss1 _boss1;
    public Boss3 _boss3;
    public GameManager _gameManager;
    public GameObject _enemyPref;
    public GameObject[] _enemyPos;

    /// <summary>
    /// True while a wave's coroutine is waiting, so Update starts no second wave until the five
    /// seconds pass.
    /// </summary>
    bool _checkVar = false;
    bool _isLeft = true;
    void Awake()
    {
        _instance = this;
    }

	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	    if(OwnPrefabs._curLevel == 1)
        {
            if (_boss1._isAollowed && !_boss1._isDead && !_gameManager._isGameOver && !_checkVar)
            {
                _checkVar = true;
                StartCoroutine(_checkEnemies());  
            }
        }
	}

    IEnumerator _checkEnemies()
    {
        GameObject _enemy1 = Instantiate(_enemyPref);
        GameObject _enemy2 = Instantiate(_enemyPref);

        // _enemyPos needs at least four entries: 0 and 1 are used for left waves and 2 and 3 for
        // right waves.
        if (_isLeft)
        {
            _enemy1.transform.position = _enemyPos[0].transform.position;
            _enemy2.transform.position = _enemyPos[1].transform.position;
        }
        else
        {
            _enemy1.transform.position = _enemyPos[2].transform.position;
            _enemy2.transform.position = _enemyPos[3].transform.position;
        }

        _enemy1.GetComponent<Enemy1a>()._isAttacking = true;
        _enemy2.GetComponent<Enemy1a>()._isAttacking = true;
        // Negating the x scale mirrors the second enemy of each pair.
        Vector3 _scaleTemp = _enemy2.transform.localScale;
        _scaleTemp.x *= -1.0f;
        _enemy2.transform.localScale = _scaleTemp;
      
        yield return new WaitForSeconds(5f);
        _checkVar = false;

        _isLeft = !_isLeft;
    }
}
