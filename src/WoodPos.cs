using UnityEngine;

/// <summary>
/// Where the cart's rider holds its wood; each throw leaves a piece of wood there, in the horse's path.
/// </summary>
public class WoodPos : MonoBehaviour {

	public GameObject _woodPref;

	/// <summary>
	/// False lets go of the held wood: a new piece stands where the rider held it.
	/// </summary>
	public void SetIsThrow(bool _val){
		if(!_val){
			GameObject _wood = Instantiate (_woodPref);
			_wood.transform.position = transform.position;
		}
	}
}
