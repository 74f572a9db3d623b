/*
 * Holds the scene's audio sources and mixer, and gives other scripts play and fade calls through
 * the static instance set in Awake. Sound-effect calls either replay the clip already assigned to
 * a source or fire a one-shot clip. The fade calls start coroutines that move the mixer's exposed
 * musicVol parameter toward a target every 0.1 seconds, but only while the music option is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake, so it stays null for any caller that runs before this object wakes; a second
    /// manager would overwrite it.
    /// </summary>
    public static AudioManager _instance;
    public GameManager _gameManager;

    public AudioMixer _masterMixer;

    public AudioSource _bossASource;
    public AudioSource _enemyASource;
    public AudioSource _itemASource;
    public AudioSource _heroASource;
    public AudioSource _UIASource;

    public AudioClip[] _bossClips;
    public AudioClip _winClip;

    /// <summary>
    /// Both fade coroutines use this as their loop variable, and each step reloads it from the
    /// mixer before moving it.
    /// </summary>
    private float _curMusicVol;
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

	}

    public void _playItemAudio()
    {
        _itemASource.Play();
    }

    public void _playEnemyDieAudio()
    {
        _enemyASource.Play();
    }

    public void _playHeroDieAudio()
    {
        _heroASource.Play();
    }

    void SetMusicVol(float _vol)
    {
        _masterMixer.SetFloat("musicVol", _vol);
    }

    void SetSfxVol(float _vol)
    {
        _masterMixer.SetFloat("sfxVol", _vol);
    }

    public void _playBeforeBoss()
    {
        _bossASource.PlayOneShot( _bossClips[0]);
    }

    public void _playWinSound()
    {
        _UIASource.PlayOneShot(_winClip);
    }

    public void _volumeDown()
    {
        StartCoroutine(volumeDownTH());
    }

    public void _volumeUp()
    {
        StartCoroutine(volumeUpTH());
    }

    IEnumerator volumeDownTH()
    {
        if (OwnPrefabs._music == 0)
        {
            // With steps of 1 every 0.1 s, fading from -10 to -80 takes 70 steps, about 7 seconds;
            // MoveTowards lands exactly on the target, so the inequality ends the loop.
            while (_curMusicVol != -80f)
            {
                _masterMixer.GetFloat("musicVol", out _curMusicVol);
                _curMusicVol = Mathf.MoveTowards(_curMusicVol, -80f, 1f);
                _masterMixer.SetFloat("musicVol", _curMusicVol);
                yield return new WaitForSeconds(0.1f);
            }
        }
        yield return null;
    }

    IEnumerator volumeUpTH()
    {
        if (OwnPrefabs._music == 0)
        {
            // Steps of 3 bring -80 back to -10 in 24 steps (70 / 3 rounded up), because
            // MoveTowards clamps the last step onto the target.
            while (_curMusicVol != -10f)
            {
                _masterMixer.GetFloat("musicVol", out _curMusicVol);
                _curMusicVol = Mathf.MoveTowards(_curMusicVol, -10f, 3f);
                _masterMixer.SetFloat("musicVol", _curMusicVol);
                yield return new WaitForSeconds(0.1f);
            }
        }
        yield return null;
    }
}
