/*
 * Base for powerups that spin in place and report their type when the player touches them. Start
 * asks the subclass for its type and marks the powerup as rising if its starting yaw is under 90
 * degrees. It then records the spawn position, resets the rotation and picks a random direction
 * and speed. Update only spins it about its local z axis.
 */
using UnityEngine;

public abstract class AbstractPowerup : MonoBehaviour {
	protected bool isGoingUp; 
	protected Vector3 initialPosition;
	protected int powerupType;
	protected Vector2 direction;
	protected int blockLayerMask;
	
	protected float rotSpeed = 30.0f; //degrees per second
	protected float bobRange = 0.5f;
	
	protected float fallSpeed = 10.0f;
	
	protected float projectileSpeed = 4.0f;
	
	protected float verticalVelocity = 6.0f;

	protected abstract void initPowerupType();
	
	// Use this for initialization
	void Start () {
		tag = "pickups";
		initPowerupType();
		if (transform.eulerAngles.y < 90)
		{
	
			isGoingUp = true;
		}
		
		initialPosition = transform.position;
		
		transform.rotation = Quaternion.Euler(-90,0,0);
		
		float angle = Random.Range(0,360);
		
		direction = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
		projectileSpeed = Random.Range(projectileSpeed/2, projectileSpeed);
		blockLayerMask = 1 << BM.LAYER_BLOCKS;
	}
	
	
	
	// Update is called once per frame
	void Update () {
	
		transform.Rotate(0,0,rotSpeed * Time.deltaTime);
	}
	
	
	
	void OnTriggerEnter ( Collider other  )
	{
		if (other.gameObject.tag == "Player")
		{
			Destroy(transform.gameObject);
			MisterMinerPrototype.Instance.notifyGetPickup(powerupType, transform.position );
		}
	}
}
