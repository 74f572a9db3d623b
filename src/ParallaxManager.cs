/*
 * Gives each background layer under _bgAll its speed and restarts it. Child i takes _bgSpeed[i],
 * so the array needs an entry for every child. _stop sets every speed to 0 before restarting.
 */
using UnityEngine;

public class ParallaxManager : MonoBehaviour
{
	public static ParallaxManager _instance;
	public GameManager _gameManager;
	public GameObject _bgAll;
	public float[] _bgSpeed;


	void Awake()
	{
		_instance = this;
	}


	void Start()
	{
		
	}

	void Update()
	{
		
	}

	public void _init(){
		for(int i=0; i<_bgAll.transform.childCount; i++){
			ParallaxItem _item = _bgAll.transform.GetChild (i).GetComponent<ParallaxItem> ();

			_item._speed = _bgSpeed [i];
			_item._init ();
		}
	}

	public void _stop(){
		for(int i=0; i<_bgAll.transform.childCount; i++){
			ParallaxItem _item = _bgAll.transform.GetChild (i).GetComponent<ParallaxItem> ();

			_item._speed = 0;
			_item._init ();
		}
	}



}
