using UnityEngine;

/// <summary>
/// One background layer; ParallaxManager sets its speed, and _init moves it at that speed.
/// </summary>
public class ParallaxItem : MonoBehaviour {

	public float _speed;

	public void _init(){
		GetComponent<Rigidbody2D> ().velocity = new Vector2 (_speed, 0);
	}
}
