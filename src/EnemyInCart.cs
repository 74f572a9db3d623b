/*
 * Controls the cart rider: it finds the "wood_pos" child at Start. Each _throwWood resets that
 * child's WoodPos throw flag, hides it and plays the throwing animation.
 */
using UnityEngine;

public class EnemyInCart : MonoBehaviour {
    private GameObject _wood;
    private tk2dSpriteAnimator _animator;

	void Start () {
        for (int i = 0; i < transform.childCount; i++){
            if (transform.GetChild(i).gameObject.name == "wood_pos"){
                _wood = transform.GetChild(i).gameObject;
            }
        }
	}

    void Update()
    {
	}

    public void _throwWood(){
        _wood.GetComponent<WoodPos>().SetIsThrow(false);
        _wood.SetActive(false);
        _animator = GetComponent<tk2dSpriteAnimator>();
        _animator.Play("throw_wood");
    }
}
