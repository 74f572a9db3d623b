using UnityEngine;
using UnityEngine.SceneManagement;

public class VideoIntroPlay : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        // The movie call blocks until playback ends or is cancelled by input, so the scene load
        // follows it.
        Handheld.PlayFullScreenMovie("Intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
        SceneManager.LoadScene("MainMenu");
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
}
