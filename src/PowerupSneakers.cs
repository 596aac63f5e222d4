/*
 * Powerup that reports itself with the sneakers powerup type.
 */
using UnityEngine;

public class PowerupSneakers : AbstractPowerup {

	protected override void initPowerupType()
	{
		this.powerupType = POW.SNEAKERS;
	}
}
