/*
 * Shows remaining lives as child images. _new makes every child opaque white, and _reduceLife
 * hides the last child that is still visible, scanning from the last child toward the first. When
 * no visible child is left, _reduceLife changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeDisplay : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

    public void _new()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Color _temp = Color.white;
            this.transform.GetChild(i).GetComponent<Image>().color = _temp;
        }
    }

    public void _reduceLife()
    {
        for (int i = this.transform.childCount - 1; i >= 0; i--)
        {
            if (this.transform.GetChild(i).GetComponent<Image>().color.a != 0)
            {
                Color _temp = Color.white;
                _temp.a = 0;
                this.transform.GetChild(i).GetComponent<Image>().color = _temp;
                break;
            }
        }
    }
}
