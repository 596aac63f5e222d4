using UnityEngine;

/// <summary>
/// Powerup constants: the PowerupManager.PowerupTypes values of the powerups in play.
/// </summary>
public class POW {
	public const int DYNAMITE = (int)PowerupManager.PowerupTypes.DYNAMITE;
	public const int SNEAKERS = (int)PowerupManager.PowerupTypes.SNEAKERS;
}
