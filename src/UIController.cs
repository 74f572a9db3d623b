/*
 * Drives the main menu. It switches among the first, player-select and option screens, changes the
 * settings stored in OwnPrefabs through the option buttons, and shows them with sprites and audio
 * mixer snapshots. _init sets default values only while OwnPrefabs._isFirst is not "no", then
 * requests ads and shows the first screen. Each option handler changes one setting and then calls
 * _updateOptionScreenSprite, which redraws the four option images and picks the snapshot that
 * matches the music and effect flags.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIController : MonoBehaviour 
{
    public GameObject _firstScreen;
    public GameObject _playerSelectScreen;
    public GameObject _optionScreen;

    public Image _level;
    public Image _continue;
    public Image _muisc;
    public Image _soundeffect;

    public Sprite[] _levels;
    public Sprite[] _nums;
    public Sprite[] _onoff;

    public AudioSource _bgMusic;
    public AudioSource _btnSound;

    public AudioMixerSnapshot _allOn;
    public AudioMixerSnapshot _allOff;
    public AudioMixerSnapshot _musicOn;
    public AudioMixerSnapshot _effectOn;
    // Use this for initialization
	void Start () 
    {
        _init();
	}
	
	// Update is called once per frame
	void Update () 
    {
        GoogleMobileAdsDemoScript._instance.ShowInterstitial();
        GoogleMobileAdsDemoScript._instance.ShowBanner();
	}

    public void _init()
    {
        // Defaults apply whenever _isFirst holds anything other than "no", including a value never
        // set; storing "no" keeps later menu visits from resetting the user's choices.
        if (OwnPrefabs._isFirst != "no")
        {
            OwnPrefabs._curLevel = 1;
            OwnPrefabs._difficulty = 2;
            OwnPrefabs._continueTimesOnOption = 5;
            OwnPrefabs._music = 0;
            OwnPrefabs._soundeffect = 0;

            OwnPrefabs._isFirst = "no";
        }

        GoogleMobileAdsDemoScript._instance.RequestInterstitial();
        GoogleMobileAdsDemoScript._instance.RequestBanner();
        
        _changeScreen("firstscreen");
        _updateOptionScreenSprite();
    }

    public void _gotoPlayerSelect()
    {
        _btnSound.PlayOneShot(_btnSound.clip);
        _changeScreen("playerselect");
    }

    public void _gotoOptionScreen()
    {
        _btnSound.PlayOneShot(_btnSound.clip);
        _changeScreen("optionscreen");
        GoogleMobileAdsDemoScript._instance.ShowBanner();
    }

    public void _gotoFirstScreen()
    {
        _btnSound.PlayOneShot(_btnSound.clip);
        _changeScreen("firstscreen");
    }

    void _changeScreen(string _name)
    {
        // Hiding all three screens first keeps only one active; an unknown name leaves none shown.
        _clearScreen();
        switch (_name)
        {
            case "firstscreen":
                _firstScreen.SetActive(true);
                break;
            case "playerselect":
                _playerSelectScreen.SetActive(true);
                break;
            case "optionscreen":
                _optionScreen.SetActive(true);
                break;
        }
    }

    void _clearScreen()
    {
        _firstScreen.SetActive(false);
        _optionScreen.SetActive(false);
        _playerSelectScreen.SetActive(false);
    }

    public void _onSelectPlayer()
    {
        _btnSound.PlayOneShot(_btnSound.clip);
    }

    void _updateOptionScreenSprite()
    {
        // Settings are used directly as sprite indices: difficulty 0 to 2 into _levels, continues
        // 1 to 5 into _nums at index minus 1, and the music and effect flags 0 or 1 into _onoff,
        // where 0 means on.
        _level.sprite = _levels[OwnPrefabs._difficulty];
        _continue.sprite = _nums[OwnPrefabs._continueTimesOnOption - 1];
        _muisc.sprite = _onoff[OwnPrefabs._music];
        _soundeffect.sprite = _onoff[OwnPrefabs._soundeffect];
        _checkAudioMixerSnapshot();
    }
    
    void _checkAudioMixerSnapshot()
    {
        // The four cases cover every pair of 0 and 1 flags, and any other value picks no snapshot;
        // each transition takes 0.01 seconds.
        if (OwnPrefabs._music == 0 && OwnPrefabs._soundeffect == 0)
        {
            _allOn.TransitionTo(0.01f);
        }
        else if (OwnPrefabs._music == 0 && OwnPrefabs._soundeffect == 1)
        {
            _musicOn.TransitionTo(0.01f);
        }
        else if (OwnPrefabs._music == 1 && OwnPrefabs._soundeffect == 0)
        {
            _effectOn.TransitionTo(0.01f);
        }
        else if (OwnPrefabs._music == 1 && OwnPrefabs._soundeffect == 1)
        {
            _allOff.TransitionTo(0.01f);
        }
    }

    public void _onLevel()
    {
        _btnSound.PlayOneShot(_btnSound.clip);
        OwnPrefabs._difficulty++;
        // Cycles 0, 1, 2, 0: from 2, the increment gives 3 and % 3 gives 0.
        OwnPrefabs._difficulty %= 3;
        _updateOptionScreenSprite();
    }

    public void _onContinue()
    {
        _btnSound.PlayOneShot(_btnSound.clip);
        // Taking the modulo before adding keeps the count within 1 to 5: 5 becomes 0 and then 1,
        // while 3 becomes 3 and then 4.
        OwnPrefabs._continueTimesOnOption %= 5;
        OwnPrefabs._continueTimesOnOption += 1;
        _updateOptionScreenSprite();
    }

    public void _onMusic()
    {
        _btnSound.PlayOneShot(_btnSound.clip);
        // Toggles between 0 (on) and 1 (off); any other value becomes 0.
        if (OwnPrefabs._music == 0) OwnPrefabs._music = 1;
        else OwnPrefabs._music = 0;
        _updateOptionScreenSprite();
    }


    public void _onSoundEffect()
    {
        _btnSound.PlayOneShot(_btnSound.clip);
        // Same toggle as music, and _checkAudioMixerSnapshot then applies the new pair of flags.
        if (OwnPrefabs._soundeffect == 0) OwnPrefabs._soundeffect = 1;
        else OwnPrefabs._soundeffect = 0;
        _updateOptionScreenSprite();
    }
}
