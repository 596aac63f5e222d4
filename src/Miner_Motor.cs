/*
 * Moves the player's CharacterController when Miner_Controller asks. ProcessMotion scales
 * MoveVector by walk speed, takes its y from VerticalVelocity, applies gravity, turns the result
 * to the main camera's yaw, and moves. Jump, Bounce and Impact set VerticalVelocity so the next
 * ProcessMotion carries the player upward.
 */
using UnityEngine;

public class Miner_Motor : MonoBehaviour
{
	public static Miner_Motor Instance;
	
	public CharacterController characterController;
	public float VerticalVelocity { get; set; }
	float WalkSpeed = 2f;
	float JumpSpeed = 6f;
	
	public Vector3 MoveVector = Vector3.zero;
	
	//variables
	float Gravity = 10f;
	bool IsJumping = true;
	
	// Moment of impact 
	float impactVelocity = 10f; 

	// Terminal velocity set to 20mps
	float TerminalVelocity = 20f;
	
	void Awake ()
	{
		Instance = this;
		characterController = GetComponent<CharacterController> ();
	}
	
	void OnControllerColliderHit (ControllerColliderHit hit)
	{		
		print ("collider hit " + hit.gameObject.name);
	}
	
	   
	// Use this for initialization
	void Start ()
	{
			
	}
	   
	// Update is called once per frame
	void Update ()
	{
				
	}
	   
	public void ProcessMotion ()
	{
		// Once the player is dead, the motor stops moving or turning the player.
		if (Miner_Controller.Instance.IsDead) {
			return;
		}
		
		// Example: input x of 0.5 becomes 1 unit per second.
		MoveVector = new Vector3 (MoveVector.x * WalkSpeed, VerticalVelocity, MoveVector.z * WalkSpeed);
              
		ApplyGravity ();
		// Using the camera's yaw makes forward input mean forward as seen by the camera.
		Quaternion rotationToCamera = Quaternion.Euler (transform.eulerAngles.x, Camera.mainCamera.transform.eulerAngles.y, transform.eulerAngles.z);
		Vector3 newMoveVector = rotationToCamera * MoveVector;                
		characterController.Move (newMoveVector * Time.deltaTime);
		transform.LookAt (transform.position + new Vector3 (newMoveVector.x, 0, newMoveVector.z));      
	}
	   
	void ApplyGravity ()
	{
		// Gravity subtracts 10 per second until y reaches -20.
		if (MoveVector.y > -TerminalVelocity) {
			MoveVector = new Vector3 (MoveVector.x, MoveVector.y - Gravity * Time.deltaTime, MoveVector.z);
		}
		
		// When grounded, y is clamped to -1 so the controller stays pressed to the ground.
		if (characterController.isGrounded && MoveVector.y < -1) {
			IsJumping = false;
			MoveVector = new Vector3 (MoveVector.x, -1, MoveVector.z);
		}
	}
	
	public void Jump() {
		// Jumps only from the ground; Bounce and Impact launch regardless.
		if (characterController.isGrounded) {
			VerticalVelocity = JumpSpeed;
			IsJumping = true;
		}
	}
	
	public void Bounce() {
		VerticalVelocity = JumpSpeed * 0.75f;
		MoveVector = new Vector3 (MoveVector.x, VerticalVelocity, MoveVector.z);
		IsJumping = true;
	}
	
	public void Impact() {
		
		VerticalVelocity = JumpSpeed;
		MoveVector = new Vector3 (0, VerticalVelocity, 0);
		IsJumping = true;
	}
}
