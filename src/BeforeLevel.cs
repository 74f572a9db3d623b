using UnityEngine;
using UnityEngine.SceneManagement;

public class BeforeLevel : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        // Goes on into the level the run has reached, as the continue button names it.
        SceneManager.LoadScene("Level" + OwnPrefabs._curLevel);
	}
}
