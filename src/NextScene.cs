using UnityEngine;
using UnityEngine.SceneManagement;

public class NextScene : MonoBehaviour 
{
    Animator _animator;

	// Use this for initialization
	void Start () 
    {
        _animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Leaves for the main menu as soon as the layer-0 state is no longer "appear".
        if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("appear"))
        {
            this.gameObject.SetActive(false);
            SceneManager.LoadScene("MainMenu");
        }
	}
}
