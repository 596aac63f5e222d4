using UnityEngine;

/// <summary>
/// Chases the miner along the ground with a CharacterController, hopping over blocks in its way.
/// </summary>
public abstract class AbstractEnemy : MonoBehaviour
{
    // enemy's movement speed
    protected float speed = 1f;
    protected float gravity = 0.5f;
    protected float jumpSpeed = 6f;
    protected float terminalVelocity = -20f;
    protected float verticalVelocity;
    
    public GameObject player;
    public GameObject rendererObj; // The renderer 

    protected float distanceToPlayer;
    protected CharacterController cc;
    protected bool isActive;
    
    // what block type this enemy or should we say critter is?
    public int blockType;

    public event dPlayerHit onPlayerHit;
    
    // called before start, initializes the enemy and gets records any necessary info from the game manager
    void Awake ()
    {
        // Requires a child at "armature/bodyRoot"; without it Awake throws.
        rendererObj = transform.Find("armature/bodyRoot").gameObject;
    }

    // called at the start (after awake), sets up basic noncrucial maintenance like obtaining all necessary components
    void Start()
    {
        cc = GetComponent<CharacterController>();
        extendedAbilityStart();
    }

    // called each frame, handles basic movement and updates extended abilities
    void Update()
    {
        // Enemies stay still until a subclass sets isActive.
        if (isActive) {
            
            Vector3 dirToPlayer = Miner_Motor.Instance.transform.position - transform.position; // Direction to player
            // Horizontal only and not unit length; normalized at the Move call below.
            Vector3 dirToPlayerNormalized = new Vector3 (dirToPlayer.x, 0, dirToPlayer.z);
            distanceToPlayer = dirToPlayer.magnitude;
            
            Vector3 motion = new Vector3(dirToPlayer.x, verticalVelocity, dirToPlayer.z);
            
            transform.LookAt(transform.position + dirToPlayerNormalized);

            if (!cc.isGrounded && verticalVelocity > terminalVelocity) {
                // Gravity is subtracted per frame, not per second: 0.5 each frame, down to -20.
                verticalVelocity -= gravity;
            } else {
                verticalVelocity = -1f;
            }

            // Hit block, jump!
            RaycastHit hit;
            // Jumps only when grounded and a "blocks"-tagged collider lies within 0.5 toward the
            // miner.
            if (Physics.Raycast(transform.position, dirToPlayerNormalized, out hit, 0.5f) && cc.isGrounded && hit.collider.gameObject.tag == "blocks") {
                verticalVelocity = jumpSpeed;
            }
            
            // Move the monster towrds the player, in necessary with vertical velocity, set to -1 if grounded
            cc.Move ((dirToPlayerNormalized.normalized * speed + new Vector3(0, verticalVelocity, 0)) * Time.deltaTime);

        }

        // Runs even while inactive, so subclasses check isActive themselves.
        extendedAbilities();

    }

    void OnTriggerEnter(Collider hit) 
    {
        if (hit.gameObject.tag == "Player") {
            // Passes the enemy's position, not the miner's.
            onPlayerHit(this, transform.position);   
        }
    }

    // called at the start after fetching all the components, for each enemy to implement any individual fetching of components
    protected abstract void extendedAbilityStart();
    
    // called each frame, for different enemies to handle their own abilities individually
    protected abstract void extendedAbilities();
}
