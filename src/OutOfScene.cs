using UnityEngine;

/// <summary>
/// Removes bullets that reach the scene border; hero bullets are destroyed via their parent.
/// </summary>
public class OutOfScene : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "hero_bullet")
        {
            DestroyObject(other.transform.parent.gameObject);
        }
        if (other.gameObject.tag == "enemy_bullet")
        {
            DestroyObject(other.gameObject);
        }
    }
}
