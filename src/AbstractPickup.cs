/*
 * Moves a dropped pickup as a simple bouncing body and reports it when the player touches it.
 * resetPickup places it, sets a horizontal velocity from an angle and speed, and finds the resting
 * height by raycasting down onto the blocks layer. Each Update adds gravity to the vertical speed,
 * and when the pickup falls below that height it is clamped there, its vertical speed is reversed
 * and its horizontal drift stops. Subclasses supply the block type in initBlockType, which Start
 * calls.
 */
using UnityEngine;

public abstract class AbstractPickup : MonoBehaviour {
	protected bool isGoingUp; 
	protected Vector3 initialPosition;
	protected int blockType;
	protected float startY;
	protected Vector3 direction;
	protected int blockLayerMask;
	protected float angle;
	
	protected float rotSpeed = 30.0f; //degrees per second
	protected float bobRange = 0.5f;
	
	protected float currentVerticalSpeed = 5;
	protected float gravity = 10;
	
	protected float fallSpeed = 5.0f;
	
	protected float projectileSpeed = 3.0f;
	protected float initialProjectileSpeed = 3.0f;
	
	protected float verticalVelocity = 10.0f;
	protected float maxVelocity = 10.0f;
	
	protected Vector3 previousPosition = Vector3.zero;
	protected Vector3 currentPosition = Vector3.zero;
	
	protected abstract void initBlockType();
	
	// Use this for initialization
	void Start () {
		tag = "pickups";
		initBlockType();
		transform.rotation = Quaternion.Euler(-90,0,0);
		blockLayerMask = 1 << BM.LAYER_BLOCKS;
		
		startY = transform.position.y;
	}
	
	public void resetPickup(Vector3 pos, float angle, float speed)
	{		
		// The angle goes straight to Mathf.Cos and Mathf.Sin, so it is in radians. With speed 0,
		// as the one-argument overload passes, there is no horizontal motion.
		direction = new Vector3(speed * Mathf.Cos(angle), 0, speed * Mathf.Sin(angle));
		
		transform.position = pos;
		initialPosition = pos;
		startY = transform.position.y;
		RaycastHit floorHit;
		
		// Only block-layer colliders up to 3 units below count. If nothing is hit, startY stays at
		// the spawn height.
		if (Physics.Raycast(pos, Vector3.down, out floorHit, 3.0f, blockLayerMask))
		{
			startY = floorHit.point.y + 0.14f; //it's 0.14 because my box collider is actually at 0.5 not at 0.64 like the others
		}
		
		currentVerticalSpeed = 5;
		isGoingUp = false;
	}
	
	public void resetPickup(Vector3 pos)
	{		
		resetPickup(pos, 0, 0);
	}
	
	void Update () {
	
		transform.position = transform.position + new Vector3(direction.x * Time.deltaTime, currentVerticalSpeed * Time.deltaTime, direction.z*Time.deltaTime);
		
		currentVerticalSpeed -= gravity * Time.deltaTime;
		
		if (transform.position.y < startY)
		{
			transform.position = new Vector3(transform.position.x, startY, transform.position.z);
			// Each bounce keeps 80% of the speed: landing at -5 units/s sends it back up at 4
			// units/s.
			currentVerticalSpeed *= -.8f;
			direction = Vector3.zero;
		}
	}
	
	void OnTriggerEnter ( Collider other  )
	{
		if (other.gameObject.CompareTag("Player"))
		{
			MinerBlocks.removePickup(this);
			MisterMinerPrototype.Instance.notifyGetPickup(blockType, transform.position );
		}
	}
}
