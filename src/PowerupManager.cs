using UnityEngine;

public class PowerupManager : MonoBehaviour 
{
	// Prefab References for Offense Type Powerups
	public GameObject POWERUP_DYNAMITE;
	public GameObject POWERUP_LARGEPICK;
	public GameObject POWERUP_DRILL;
	public GameObject POWERUP_SNEAKERS;
	public GameObject POWERUP_MUSHROOM;
	
	// Prefab References for Defense Type Powerups
	public GameObject POWERUP_PETDRAGON;
	public GameObject POWERUP_FALLENSTAR;
	public GameObject POWERUP_JETPACK;
	public GameObject POWERUP_DEVILSCROWN;
	public GameObject POWERUP_CUCKOO;

	// Prefab References for Secondary Type Powerups
	public GameObject POWERUP_MAGICHAMMER;
	public GameObject POWERUP_PIGEON;

	/// <summary>
	/// Names follow the same order as the prefab fields above.
	/// </summary>
	public enum PowerupTypes {DYNAMITE, LARGEPICK, DRILL, SNEAKERS, MUSHROOM, PETDRAGON, FALLENSTAR, JETPACK, DEVILSCROWN, CUCKOO, MAGICHAMMER, PIGEON};
}
