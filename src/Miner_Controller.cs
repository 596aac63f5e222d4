/*
 * Drives the player character each frame: it reads axis and Z-key input, picks a CharacterStates
 * value, plays matching animations, writes MoveVector into Miner_Motor, and then has the motor
 * move the CharacterController. While the player is disabled it skips input and lets the motor
 * fall with extra downward velocity. Events from MisterMinerPrototype (death, mining, bounce,
 * being hit, enable changes) are subscribed in Start and routed to the Action methods. This means
 * MisterMinerPrototype.Instance and Miner_Motor.Instance must exist by then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Miner_Controller : MonoBehaviour {
	
	public Transform torsoBone;
	/// <summary>
	/// Flipped on every enabled frame, so light placement and trail updates run on every other
	/// frame.
	/// </summary>
	private bool isAltFrame;
	public static Miner_Controller Instance;
	
	/// <summary>
	/// Set once health drops below 1 and never cleared here; while true, Miner_Motor.ProcessMotion
	/// stops moving the player.
	/// </summary>
	public bool IsDead = false;
	
	public bool isPlayerEnabled;
	
	// VARIABLES
	public enum CharacterStates {
		IDLE,
		WALK,
		RUN,
		JUMP,
		HIT,
		DAMAGE,
		FALL,
		HITGROUND,
		DEAD,
		FLUNG, // Flung through the air
		FLUNG_LAND, // Landing after been flung
		FIRST_PERSON
		
	}
	
	public event hasDied onDied;

	/// <summary>
	/// isJumping runs from the Z press until release or ActionJump's second frame; hasJumped limits
	/// each press to one Miner_Motor.Jump call.
	/// </summary>
	public bool isJumping = false;
	public bool hasJumped = false;
	/// <summary>
	/// Set by ActionDamage and cleared only by the resumeControl coroutine.
	/// </summary>
	public bool IsBeingFlung = false;
	
	public CharacterStates currentCharacterState; // Current state character is in
	public CharacterStates previousCharacterState;
	
	public Vector3 PlayerDirection = Vector3.zero;
	
	// Mister Miner's Headlight
	public GameObject minerLight;
	public GameObject fillLight;
	
	// In first person
	public bool FirstPersonMode;
	
	// Weapon
	public GameObject WeaponCollider;
	TrailRenderer weaponTrail;
	
	// Dust cloud
	public GameObject DustCloud;
	
	Vector3 inputDirection = Vector3.zero;
	/// <summary>
	/// Compared against sqrMagnitude, so it equals an input length of about 0.14 (0.14² ≈ 0.02).
	/// </summary>
	float deadZone = 0.02f;
	
	public Vector3 CollisionDirection = Vector3.zero;
	
	// Mobile control
	public VCAnalogJoystickBase joy;
	
	public MisterMinerPrototype mm;
	
	
	// Jump Button
	bool isJumpTouchButtonDown;
	
	void Awake () {
		Instance = this;
		minerLight = GameObject.Find ("minerLight");
		fillLight = GameObject.Find ("fillLight");
		// WeaponCollider must carry a TrailRenderer, because Update and ActionHit set its time.
		weaponTrail = WeaponCollider.GetComponent<TrailRenderer>();
	}
	
	void Start () {
		// ClampForever holds a clip's last frame after it ends, until another clip takes over.
		animation ["mc-jump"].wrapMode = WrapMode.ClampForever;
		animation ["mc-hit"].wrapMode = WrapMode.ClampForever;
		animation ["mc-land"].wrapMode = WrapMode.ClampForever;
		animation ["mc-land-idle"].wrapMode = WrapMode.ClampForever;
		
		// In legacy Animation, higher layers win, so strike (10) overrides damage and impact (3),
		// hit (2), and jump and land (1).
		animation ["mc-hit"].layer = 2;
		animation ["mc-damage"].layer = 3;
		animation ["mc-strike"].layer = 10;
		animation ["mc-strike"].blendMode = AnimationBlendMode.Blend;
		animation ["mc-strike"].speed = 3f;
		
		animation ["mc-impact"].layer = 3;
		animation ["mc-jump"].layer = 1;
		animation ["mc-land"].layer = 1;
		animation ["mc-land-idle"].layer = 1;
		
		animation ["mc-run"].speed = 1.5f;
		
		animation ["mc-land"].speed = 1.5f;
		mm = MisterMinerPrototype.Instance;
		// These handlers are subscribed once and never removed.
		mm.onDie += Die;
		mm.onMineBlock += onMineBlock;
		mm.onBounce += onBounce;
		mm.onPlayerHit += onPlayerHit;
		mm.onPlayerEnabledChanged += onPlayerEnableChange;
		
		joy = VCAnalogJoystickBase.GetInstance("stick");
		
	}
	
	void onPlayerEnableChange (bool isEnabled) {
		isPlayerEnabled = isEnabled;
	}
	
	void Update () {
		
		if (!isPlayerEnabled) {
			// With input disabled, VerticalVelocity drops by 5 per second, e.g. 5 lower after one
			// second.
			Miner_Motor.Instance.VerticalVelocity -= 5f * Time.deltaTime;
			Miner_Motor.Instance.ProcessMotion();
			PositionLight();
			return;
		}
		
		isAltFrame = !isAltFrame;
		
		float hInput = Input.GetAxis ("Horizontal");
		float vInput = Input.GetAxis ("Vertical");
		
		
		inputDirection = new Vector3 (hInput, 0, vInput);
		
		
		if (Input.GetKeyDown (KeyCode.Z)) {
			if (!isJumping) { // and not currently jumping
				isJumping = true;
				AudioManager.Instance.Jump (transform.position);
			}
		}
		
		// Releasing Z clears both flags so the next press can jump again.
		if (Input.GetKeyUp (KeyCode.Z)) {
				isJumping = false;
				hasJumped = false;	
			}
		
		CharacterStates newState = CalculateCharacterState ();
		
		// if characterstate is different and character is not damaging reset frame
		if (currentCharacterState != newState) {
			// Save previous character state
			previousCharacterState = currentCharacterState;
			currentCharacterState = newState;

		} else {
			currentCharacterState = newState;
		}

		// This copy must come before ProcessCharacterState, so that a Jump, Bounce or Impact set
		// this frame replaces it instead of being overwritten.
		Miner_Motor.Instance.VerticalVelocity = Miner_Motor.Instance.MoveVector.y;

		ProcessCharacterState ();
		Miner_Motor.Instance.ProcessMotion ();
		
		if (isAltFrame) {
		PositionLight();
			
			if (animation.IsPlaying ("mc-strike")) {
				weaponTrail.time = 0.5f;
			} else {
				weaponTrail.time = 0f;
			}
		}

	}
	
	/// <summary>
	/// After the delay, clears the flung flag and forces IDLE so CalculateCharacterState leaves
	/// FLUNG_LAND.
	/// </summary>
	IEnumerator resumeControl (float time) {
		yield return new WaitForSeconds (time);
		
		IsBeingFlung = false;
		currentCharacterState = CharacterStates.IDLE;
	}
	
	/// <summary>
	/// Checks in priority order: DEAD stays once set, then FIRST_PERSON, FLUNG or FLUNG_LAND, JUMP,
	/// FALL when not grounded, RUN beyond the dead zone, and otherwise IDLE.
	/// </summary>
	CharacterStates CalculateCharacterState () {
		CharacterStates newState = CharacterStates.IDLE;
		
		// This runs every frame once health is below 1, but it does not by itself pick DEAD; Die
		// does that.
		if (UIAndScoreManager.Instance.health < 1) {
			IsDead = true;
			
			// Pan camera out a little
			MisterMinerPrototype.Instance.CameraGameAreaOffsetZ = 1;
			
			// Turn off miner's light
			minerLight.SetActive(false);
			// Moves 3% toward zero per frame, e.g. intensity 1 becomes 0.97 and then 0.9409.
			fillLight.light.intensity = Mathf.Lerp(fillLight.light.intensity, 0, 0.03f);
		}
		
		if (currentCharacterState == CharacterStates.DEAD) {
			return CharacterStates.DEAD;
		}
		
		if (FirstPersonMode) {
			newState = CharacterStates.FIRST_PERSON;
			return newState;
		}
		
		if (IsBeingFlung) {
			// Once ProcessCharacterState switches to FLUNG_LAND it stays there until resumeControl
			// clears IsBeingFlung.
			newState = currentCharacterState == CharacterStates.FLUNG_LAND ? CharacterStates.FLUNG_LAND : CharacterStates.FLUNG;
			return newState;
		}	
		
		if (isJumping) {
			newState= CharacterStates.JUMP;
			return newState;
		}
		
		if (!Miner_Motor.Instance.characterController.isGrounded) {
			newState = CharacterStates.FALL;
			return newState;
		}
		
		if (inputDirection.sqrMagnitude > deadZone) {
			newState = CharacterStates.RUN;
			return newState;
		}
		
		return newState;
	}
	
	void ProcessCharacterState()
	{
		if (currentCharacterState == CharacterStates.DEAD) {
			ActionDead ();
		} else {
			switch (currentCharacterState) {
				
				
			case CharacterStates.FLUNG:
				RaycastHit hit = new RaycastHit ();
				// Landing counts as grounded or a 0.1 downward ray hit; the switch to FLUNG_LAND
				// means the dust cloud spawns only on that first landing frame.
				if (Miner_Motor.Instance.characterController.isGrounded || Physics.Raycast(transform.position, Vector3.down, out hit, 0.1f))
				{
					currentCharacterState = CharacterStates.FLUNG_LAND;
					CollisionDirection = Vector3.Lerp (CollisionDirection, Vector3.zero, 0.1f * Time.deltaTime);
					animation.Play ("mc-impact");
					
					Instantiate(DustCloud, transform.position, transform.rotation);
					
				}
				break;
				
			case CharacterStates.FLUNG_LAND:
				print ("Flung... Landing");
				animation.Play ("mc-impact");
				break;
				
			case CharacterStates.FALL:                
				ActionFall ();
				break;
				
			case CharacterStates.JUMP:
				ActionJump ();
				break;
				
			case CharacterStates.HIT:
				ActionHit ();
				break;     
				
			case CharacterStates.RUN:
				ActionRun ();
				break;
				
			case CharacterStates.IDLE:
				ActionIdle ();
				break;    				
				
			case CharacterStates.FIRST_PERSON:
				// First person stops horizontal motion but keeps the vertical velocity.
				Miner_Motor.Instance.MoveVector = new Vector3 (0, Miner_Motor.Instance.MoveVector.y, 0);
				break;
			}
		}
	}
	
	void ActionJump ()
	{
		// The first JUMP frame launches; the next clears isJumping so the state falls through to
		// FALL or a ground state.
		if (!hasJumped) {
			animation.Play ("mc-jump");
			Miner_Motor.Instance.Jump ();
			hasJumped = true;
		} else {
			isJumping = false;
		}
		
		PlayerDirection = inputDirection;
		Miner_Motor.Instance.MoveVector += PlayerDirection;
		// MoveVector ends as the raw input; the motor scales x and z by walk speed and takes y
		// from VerticalVelocity.
		Miner_Motor.Instance.MoveVector = inputDirection;
	}
	
	void ActionFall()
	{
		animation.Play ("mc-fall");
		Miner_Motor.Instance.MoveVector = inputDirection;
	}
	
	void ActionIdle ()
	{		
		Miner_Motor.Instance.MoveVector = new Vector3 (0, Miner_Motor.Instance.MoveVector.y, 0);
		
		// After a fall or jump, the landing clip plays once before a 1-second crossfade to idle;
		// resetting previousCharacterState stops it replaying every frame.
		if (previousCharacterState == CharacterStates.FALL || previousCharacterState == CharacterStates.JUMP) {
			animation.Play ("mc-land-idle");
			animation.CrossFade ("idle", 1.0f);

			previousCharacterState = CharacterStates.IDLE;
		} else {
			animation.CrossFade ("idle");
		}
	}
	
	void ActionRun ()
	{

		

		if (Miner_Motor.Instance.characterController.isGrounded) {
			if (previousCharacterState == CharacterStates.FALL || previousCharacterState == CharacterStates.JUMP) {
				animation.Play ("mc-land");
				
				animation.CrossFade ("mc-run", 1.0f);

				previousCharacterState = CharacterStates.RUN;
			}else if (inputDirection.magnitude < 0.7)
			{
				animation.CrossFade ("mc-walk");

			}
			else {
				animation.CrossFade ("mc-run");

			}	
		} else {
			animation.Play ("mc-fall");
		}
		
		Miner_Motor.Instance.MoveVector = inputDirection;
	}
	
	public void ActionHit ()
	{
		weaponTrail.time = 0.5f;
		
		
		// Limits the strike to the torso bone and its children, so the legs keep their run or idle
		// animation.
		animation ["mc-strike"].AddMixingTransform (torsoBone, true);
		animation.Play ("mc-strike");
		
	}
	
	public void ActionResumeImmediateControl() {
		StartCoroutine (resumeControl (0f));
	}
	
	/// <summary>
	/// Ignored while already flung. Otherwise it lifts the player 0.25, turns them to face away
	/// from dir, and has the motor launch straight up with no horizontal motion.
	/// </summary>
	public void ActionDamage (Vector3 dir) {
		if (!IsBeingFlung) {	
			CollisionDirection = dir;
			
			animation.Play ("mc-damage");
			
			// Nudge miner up in the air
			transform.position = new Vector3(transform.position.x, transform.position.y + 0.25f, transform.position.z);
			IsBeingFlung = true;
			
			transform.LookAt(transform.position - dir);
			
			Miner_Motor.Instance.Impact ();
			
			if (IsDead) {
				minerLight.SetActive(false);
				RenderSettings.ambientLight = Color.black;
				fillLight.light.intensity = Mathf.Lerp(fillLight.light.intensity, 0, 0.2f);
			}
			
			// Player is being flung can't be flung again.
		} else if (IsDead) {
			
			minerLight.light.intensity = 0.2f;
			RenderSettings.ambientLight = Color.black;
			fillLight.light.intensity = Mathf.Lerp(fillLight.light.intensity, 0, 0.2f);
		
		}
	}
	
	public void ActionDead ()
	{
		
	}
	
	/// <summary>
	/// DEAD sticks because CalculateCharacterState returns it whenever the current state is DEAD.
	/// </summary>
	public void Die() {
		currentCharacterState = CharacterStates.DEAD;
	}
	
	void PositionLight() {
		
		RaycastHit hit;
		float offset = 1f;
		
		// Casts from 0.6 above the player along its facing for up to 1 unit; a wall pulls the
		// light in to the hit distance.
		if (Physics.Raycast(transform.position + new Vector3(0, 0.6f, 0), transform.forward, out hit, 1f)) {
			offset = hit.distance;
		}
		
		Vector3 newPos = transform.position + new Vector3(0.05f, 0.6f, 0.05f) + transform.forward * offset;
		// Eases 10% toward the target per call, which is every other enabled frame.
		minerLight.transform.position = Vector3.Lerp (minerLight.transform.position, newPos, 0.1f);
		Debug.DrawLine (transform.position + new Vector3(0, 0.6f, 0), newPos);
		
		minerLight.transform.LookAt(transform.position);
	}
	
	public void onMineBlock (Vector3 pos) {
		ActionHit ();
	}
	
	public void onBounce () {
		Miner_Motor.Instance.Bounce();
	}
	
	public void onDie () {
	}
	
	public void onPlayerHit (Vector3 dir) {
		ActionDamage (dir);
	}
}
