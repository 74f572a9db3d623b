using UnityEngine;

/// <summary>
/// Root of a hero prefab; CharacterManager hands it the game manager, and the hero's sensors (Foot,
/// HeroTrigger) reach the game through it.
/// </summary>
public class Hero : MonoBehaviour {

	public GameManager _gameManager;
}
