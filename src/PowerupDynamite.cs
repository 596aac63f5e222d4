/*
 * Powerup that reports itself with the dynamite powerup type.
 */
using UnityEngine;

public class PowerupDynamite : AbstractPowerup {

	protected override void initPowerupType()
	{
		this.powerupType = POW.DYNAMITE;
	}
}
