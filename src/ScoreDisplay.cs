/*
 * Draws a score with sprite digits on child images, and each frame counts the shown value up
 * toward _score. Only increases animate: a lower target that is not zero leaves the old number on
 * screen, while _setScore(0) resets the count and draws zero at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreDisplay : MonoBehaviour
{
    public Sprite[] _spriteFont;

    public int _score = 0;
    private int _tempScore = 0;

    void Start()
    {

    }

    void Update()
    {
        _checkScore();
    }

    void _checkScore()
    {
        if (_score != _tempScore)
        {
            if (_score > _tempScore)
            {
                // The step grows with the gap: a gap of 5000 gives 100 + 500 = 600 per frame.
                // Integer division drops the remainder, so small gaps move by 100 per frame, and
                // MoveTowards clamps the last step.
                float speed = 100 + (_score - _tempScore) / 10;
                _tempScore = (int)Mathf.MoveTowards(_tempScore, _score, speed);
                _showScore(_tempScore);
            }
        }
    }

    public void _clearNum()
    {
        _tempScore = 0;
        for (int i = this.transform.childCount - 1; i >= 0; i--)
        {
            Color _temp = Color.white;
            _temp.a = 0;
            this.transform.GetChild(i).GetComponent<Image>().color = _temp;
        }
    }

    public void _setScore(int _val)
    {
        _score = _val;
        if (_score == 0) { _tempScore = 0; _showScore(0); }
    }

    void _showScore(int _val)
    {
        string _str = _val.ToString();
        // Fills the last _str.Length children with digits and the child just before them with
        // sprite 10. For 1234 with 8 children, children 4 to 7 get 1, 2, 3 and 4, and child 3 gets
        // sprite 10; earlier children keep their previous look.
        for (int i = transform.childCount - 1; i >= transform.childCount - _str.Length - 1; i--)
        {
            Color _temp = Color.white;
            if (i == transform.childCount - _str.Length - 1)
            {
                this.transform.GetChild(i).GetComponent<Image>().sprite = _spriteFont[10];
            }
            else
            {
                int _digitIndex = _str.Length - (transform.childCount - i);
                int _digit = int.Parse(_str.Substring(_digitIndex, 1));
                this.transform.GetChild(i).GetComponent<Image>().sprite = _spriteFont[_digit];
            }
            this.transform.GetChild(i).GetComponent<Image>().color = _temp;
        }
    }
}
