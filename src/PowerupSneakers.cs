using UnityEngine;

public class PowerupSneakers : AbstractPowerup {

	protected override void initPowerupType()
	{
		// Gives this powerup the sneakers type.
		this.powerupType = POW.SNEAKERS;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
