using UnityEngine;

public class PowerupDynamite : AbstractPowerup {

	protected override void initPowerupType()
	{
		// Gives this powerup the dynamite type.
		this.powerupType = POW.DYNAMITE;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}	
}
