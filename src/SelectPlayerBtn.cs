/*
 * One selectable hero button. Clicking it, unless the game is already starting, marks it on and
 * reports its number to the SelectPlayerControl two levels up, which turns the other buttons off.
 * The on state shows by swapping between two sprites and showing or hiding a sibling image, and
 * reading _isOn checks that image's alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectPlayerBtn : MonoBehaviour 
{
    public int _playerNum;
    public GameObject _name;
    public Sprite _spOn;
    public Sprite _spOff;

    SelectPlayerControl _selectPlayerControl;

    public bool _isOn
    {
        get
        {
            // Selection state is read back from the alpha of the name label, which the setter sets.
            if (_name.GetComponent<Image>().color.a == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        set
        {
            _setSprite(value);
        }
    }

	// Use this for initialization
	void Start () 
    {
        _selectPlayerControl = transform.parent.parent.gameObject.GetComponent<SelectPlayerControl>();
        // When a sibling named Image exists, it replaces any _name set in the inspector; if there
        // are several, the last one wins.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            if (transform.parent.GetChild(i).gameObject.name == "Image")
            {
                _name = transform.parent.GetChild(i).gameObject;
            }
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public void _onClick()
    {
        if (_selectPlayerControl._isStarted == true) return;
        // The control switches off every button except index _playerNum - 1, so _playerNum must be
        // one more than this button's slot for it to stay on.
        _isOn = true;
        _selectPlayerControl._selectedPlayer(_playerNum);
    }

    public void _setSprite(bool _val)
    {
        if (_val)
        {
            GetComponent<Image>().sprite = _spOn;
        }
        else
        {
            GetComponent<Image>().sprite = _spOff;
        }

        Color _tempColor = Color.white;
        if (_val)
        {
            _tempColor.a = 1;
        }
        else
        {
            _tempColor.a = 0;
        }
        _name.GetComponent<Image>().color = _tempColor;
    }
}
