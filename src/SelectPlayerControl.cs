/*
 * Runs the hero selection screen. It gathers one SelectPlayerBtn per child, keeps only one choice
 * on at a time, and on start resets the shared game state in OwnPrefabs, then loads the
 * BeforeLevel scene two seconds later. _isStarted stops the buttons from changing the choice once
 * a start has been accepted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectPlayerControl : MonoBehaviour 
{
    int _selectedNum = -1;
    SelectPlayerBtn[] _btns;
    public AudioSource _btnAudioSource;
    public AudioClip _aClipStart;
    public AudioClip _aClipBtn;

    public bool _isStarted = false;

	// Use this for initialization
	void Start () 
    {
        // Slot i belongs to child i, which is what maps button number n to slot n - 1.
        _btns = new SelectPlayerBtn[this.transform.childCount];
        for (int i = 0; i < this.transform.childCount; i++)
        {
            for (int j = 0; j < this.transform.GetChild(i).childCount; j++)
            {
                if (this.transform.GetChild(i).GetChild(j).gameObject.name == "Button")
                {
                    _btns[i] = this.transform.GetChild(i).GetChild(j).gameObject.GetComponent<SelectPlayerBtn>();
                }
            }
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public void _selectedPlayer(int _num)
    {
        _selectedNum = _num;
        for (int i = 0; i < _btns.Length; i++)
        {
            if (i != _num - 1)
            {
                _btns[i]._isOn = false;
            }
        }
    }

    public void _startBtn()
    {
        _btnAudioSource.PlayOneShot(_aClipBtn);
        // Starting without a selection, or again while the start waits, only plays the click.
        if (_selectedNum != -1 && !_isStarted)
        {
            _isStarted = true;
            _btnAudioSource.PlayOneShot(_aClipStart);
            // Button numbers start at 1 and hero indices at 0, so choosing button 2 stores hero 1.
            OwnPrefabs._heroNum = _selectedNum - 1;
            OwnPrefabs._curScore = 0;
            OwnPrefabs._totalScore = 0;

            // Each new game starts with the number of continues currently set on the option
            // screen.
            OwnPrefabs._continueCounts = OwnPrefabs._continueTimesOnOption;

            OwnPrefabs._curLevel = 1;
            StartCoroutine(_startAfterSound());
        }

    }

    IEnumerator _startAfterSound()
    {
        // Loading waits two seconds, so the start clip plays in this scene first.
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("BeforeLevel");
    }
}
