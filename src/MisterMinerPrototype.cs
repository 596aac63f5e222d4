/*
 * Runs a dig-down block puzzle: a grid of cube blocks stacked in layers, indexed layer * 100 + row
 * * 10 + column with the default 10 by 10 grid, that the player walks over and removes. Update
 * tracks the block under the player and the X key; while X is held, MineBlock chains same-type
 * blocks the player steps onto. CheckMiningResult turns a chain of three or more, or more taps on
 * one block than CurrentBlockDamageLimit allows, into a timed DestroyBlocks coroutine. Destruction
 * clears flags in EnabledBlockList, bumps layerDestroyedCount and calls UpdateDisplayList, which
 * pools removed blocks, reveals buried ones next to a gap and appends a layer when the bottom one
 * is uncovered. When a layer passes its threshold the rest of it is cleared, the walls drop and
 * currentLevel advances, while LateUpdate drives the camera states.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MisterMinerPrototype : MonoBehaviour
{
    /// <summary>
    /// BlockSize and BlockSpacing give the grid pitch BlockSize + BlockSpacing, used to place
    /// blocks, to map the player's position to cells and to size the ground; BlockSpacing defaults
    /// to 0, so the pitch is 1.
    /// </summary>
    public static float BlockSize = 1;
    public static float BlockSpacing;
    /// <summary>
    /// GridWidth * GridHeight is the number of blocks per layer; several methods use 100 directly
    /// for it, which equals GridWidth * GridHeight at these values of 10.
    /// </summary>
    public static int GridWidth = 10;
    public static int GridHeight = 10;

    /// <summary>
    /// Number of layers built by GenerateGrid; further layers are appended later by
    /// GenerateExtraRow.
    /// </summary>
    public int GridDepth = 1;

    /// <summary>
    /// Flat block list indexed layer * GridWidth * GridHeight + row * GridWidth + column. A slot
    /// becomes null once its block is pooled, so indices stay fixed and Blocks.Count / 100 still
    /// counts layers.
    /// </summary>
    public List<GameObject> Blocks = new List<GameObject>();
    /// <summary>
    /// Maps each block object to its MinerBlocks.BlockTypes value as an int; a chain only grows
    /// through blocks whose value equals that of the chain's first block. Pooled blocks keep their
    /// entry until they are reused.
    /// </summary>
    public Dictionary<GameObject, int> BlockBlockTypesDict = new Dictionary<GameObject, int>();
    /// <summary>
    /// Parallel to Blocks, false once a block is destroyed; updateBlockStatus derives each block's
    /// visibility from this list.
    /// </summary>
    public List<bool> EnabledBlockList = new List<bool>();
    /// <summary>
    /// Deactivated blocks waiting to be reused by GenerateExtraRow, filled by updateBlockStatus.
    /// </summary>
    public List<GameObject> BlockPoolList = new List<GameObject>();

    /// <summary>
    /// Grid side length in world units, set in GenerateGround; the follow camera is clamped to it,
    /// and it is zero until Start has run.
    /// </summary>
    private int gridDims;
    MinerBlocks minerBlocks;
    public Material White, Grass;
    public GameObject StandardBlock;

    GameObject scoreMultiplier;

    public GameObject Player;

    public GameObject CurrentBlock;
    /// <summary>
    /// Counts X presses on the current block and is reset when the player moves to another block;
    /// once it passes CurrentBlockDamageLimit the block is destroyed on its own, e.g. on the third
    /// press with the limit of 2.
    /// </summary>
    private int CurrentBlockDamage;
    private int CurrentBlockDamageLimit = 2;
    public GameObject PreviousBlock;
    /// <summary>
    /// True only on the frame the block under the player changes; MineBlock uses it to tell
    /// starting a chain from extending one.
    /// </summary>
    public bool BlockChecked = false;
    /// <summary>
    /// Set by CheckMiningResult and captured by DestroyBlocks to decide whether destroyed blocks
    /// drop pickups.
    /// </summary>
    protected bool isPerfect;

    /// <summary>
    /// Same-type blocks collected in order while mining; BlockChain[0] sets the type the rest must
    /// match.
    /// </summary>
    public List<GameObject> BlockChain = new List<GameObject>();
    public List<GameObject> BlockDestroyQueue = new List<GameObject>();

    /// <summary>
    /// A layer clears once more than this many of its blocks are destroyed by mining: with 9, the
    /// tenth destroyed block gives remaining -1. It grows by one per cleared layer, up to 70.
    /// </summary>
    protected int blockThreshold = 9;

    /// <summary>
    /// Destroyed-block count per layer, one entry added per layer by GenerateGrid and
    /// GenerateExtraRow, so it must hold an entry for every layer a destroyed block can be in.
    /// </summary>
    List<int> layerDestroyedCount = new List<int>();


    /// <summary>
    /// Index of the layer being mined; blocks deeper than it can be mined only when exposed, as
    /// checked in MineBlock.
    /// </summary>
    int currentLevel = 0;
    /// <summary>
    /// While set, Update calls MineBlock every frame; otherwise it calls CheckMiningResult.
    /// </summary>
    public bool MineAction;

    public enum CameraStates
    {
        StartPosition,
        OverheadStart,
        PlayerFollow,
        FirstPerson,
        Die
    };
    /// <summary>
    /// Static, so every instance shares one camera state; CalculateCameraTargetPosition branches on
    /// it every LateUpdate.
    /// </summary>
    public static CameraStates CurrentCameraState = CameraStates.OverheadStart;
    public CameraStates TargetCameraState = CameraStates.OverheadStart;

    public int CameraAnglePosition = 0;
    public Vector3 CameraStartPosition = Vector3.zero;
    public float CameraGameAreaOffsetX = GridWidth / 2;
    public float CameraGameAreaOffsetY = 2;
    public float CameraGameAreaOffsetZ = 3;
    /// <summary>
    /// Quarter turn of the follow camera around the player: the camera angle is 180 + 90 * factor
    /// degrees, so 0 puts the camera on the player's -z side.
    /// </summary>
    public int CameraGameAreaOffsetAngleFactor = 0;

    public Vector3 TargetCameraPosition = Vector3.zero;
    public Vector3 TargetPosition = new Vector3(GridWidth / 2, 0, GridHeight / 2);

    public GameObject ExplosionGameObject;
    /// <summary>
    /// Pool of explosion objects seeded from ExplosionGameObject; createExplosionObject draws from
    /// it.
    /// </summary>
    private PoolingSystem<GameObject> explosions;

    /// <summary>
    /// Smoothed camera angle in radians that eases toward the value given by
    /// CameraGameAreaOffsetAngleFactor; it also turns floating text toward the camera.
    /// </summary>
    private float currentAngle;

    /// <summary>
    /// Seconds the first-person key must be held before the camera switches to FirstPerson;
    /// FirstPersonShiftDelayTime accumulates the time held.
    /// </summary>
    private float FirstPersonShiftDelay = 0.5f;
    float FirstPersonShiftDelayTime;
    private bool FirstPersonShift = false;

    public bool cameraSwitchingAllowed = false;

    GameObject blockHighlight;

    /// <summary>
    /// Highlight objects for the current chain; CheckMiningResult hands each one back through
    /// MinerBlocks.removeHighlight.
    /// </summary>
    List<GameObject> blockHighlights = new List<GameObject>();

    GameObject blockExplode;

    /// <summary>
    /// Wall cubes around the grid made by GenerateGround; DestroyLayer lowers each by one unit per
    /// cleared layer.
    /// </summary>
    List<GameObject> groundBlocks = new List<GameObject>();

    bool isMineButtonDown = false;

    // EVENTS

    public event dLineClear onLineClear;
    public event dMineBlock onMineBlock;
    public event dBlockDestroyed onBlockDestroyed;
    public event dBlockSeqDestroyed onBlockSeqDestroyed;
    public event dExplosion onExplosion;
    public event dBounce onBounce;
    public event dDie onDie;
    public event dNotifyHit onPlayerHit;
    public event dNotifyPickup onGetPickup;
    public event dPlayerEnabledChange onPlayerEnabledChanged;

    private bool isAltFrame = false;

    /// <summary>
    /// The first instance to wake sets this; later instances leave it unchanged.
    /// </summary>
    public static MisterMinerPrototype Instance;

    /// <summary>
    /// Restores normal time scale, registers the first instance as Instance and prepares the
    /// explosion pool with one element.
    /// </summary>
    public void Awake()
    {
        Time.timeScale = 1;
        if (!Instance)
        {
            Instance = this;
        }
        explosions = new PoolingSystem<GameObject>(ExplosionGameObject, 1);
    }

    // Use this for initialization
    public void Start()
    {
        // Fades in from black over two seconds while the overhead camera is placed.
        CameraFade.StartAlphaFade(Color.black, true, 2);

        // Text prefab cloned for chain multipliers and floating messages.
        scoreMultiplier = Resources.Load("scoreMultiplier") as GameObject;

        minerBlocks = GetComponent<MinerBlocks>();

        CurrentCameraState = CameraStates.OverheadStart;


        // GenerateGrid and GenerateGround need minerBlocks from above, and GenerateGround sets
        // gridDims, which the camera clamps depend on.
        GenerateGrid();

        GenerateGround();

        Player = GameObject.Find("targetLookAt");
        // Centres the player over the grid; both x and z use GridWidth, e.g. (1 + 0) * 10 / 2 = 5.
        Player.transform.position = new Vector3(((BlockSize + BlockSpacing) * GridWidth) / 2,Player.transform.position.y, ((BlockSize + BlockSpacing) * GridWidth) / 2);

        // Starts the camera 20 units above the player, looking straight down; OverheadStart then
        // eases it to its start position.
        TargetCameraPosition = Player.transform.position + new Vector3(0,20,-0.05f);
        Camera.mainCamera.transform.position = TargetCameraPosition;
        Camera.mainCamera.transform.LookAt(Player.transform.position);

        UIAndScoreManager.Instance.updateRemaining(blockThreshold);
    }


    // Update is called once per frame
    public void Update()
    {
        // The block under the player and X presses are tracked only while grounded, so during a
        // jump CurrentBlock keeps its last value.
        if (Miner_Motor.Instance.characterController.isGrounded)
        {
            var currentBlock = GetBlockAtGridPosition(CalculateGridPosition());

            if (!CurrentBlock)
            {
                CurrentBlock = currentBlock;
            }

            // Moving onto a different block sets BlockChecked for this frame only and resets the
            // tap damage, so damage counts presses on a single block.
            if (currentBlock != CurrentBlock)
            {
                PreviousBlock = CurrentBlock;
                CurrentBlock = currentBlock;
                BlockChecked = true;
                CurrentBlockDamage = 0;
            }
            else
            {
                BlockChecked = false;
            }

            if (Input.GetKeyDown(KeyCode.X))
            {
                CurrentBlockDamage++;
                if (Miner_Motor.Instance.characterController.isGrounded)
                {
                    MineAction = true;
                }
            }
            // Z ends an active chain; because MineAction is then false, CheckMiningResult() below
            // resolves it in this same frame.
            if (Input.GetKeyDown(KeyCode.Z) && MineAction == true)
            {
                MineAction = false;
            }
        }


        // Releasing X ends mining even in the air, so the chain is resolved on release whether or
        // not the player is grounded.
        if (Input.GetKeyUp(KeyCode.X))
        {
            MineAction = false;
        }

        // With no chain running, CheckMiningResult() runs every frame; with an empty chain and low
        // damage it only clears MineAction and the highlights.
        if (MineAction)
        {
            MineBlock();
        }
        else
        {
            CheckMiningResult();
        }

        isAltFrame = !isAltFrame;
    }

    /// <summary>
    /// Runs after every Update, so the camera is placed for the player's final position this frame.
    /// Holding Shift or Space for longer than FirstPersonShiftDelay switches to first person;
    /// releasing it returns to the follow view, placed behind the direction the player faces.
    /// </summary>
    void LateUpdate()
    {
        CalculateCameraTargetPosition();
        if (cameraSwitchingAllowed)
        {
            if (Input.GetKeyDown(KeyCode.RightShift) || Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.Space))
            {
                FirstPersonShift = true;
                Miner_Controller.Instance.FirstPersonMode = true;
            }

            if (FirstPersonShift)
            {
                FirstPersonShiftDelayTime += Time.deltaTime;
                if (FirstPersonShiftDelayTime > FirstPersonShiftDelay)
                {
                    CurrentCameraState = CameraStates.FirstPerson;
                }
            }

            if (Input.GetKeyUp(KeyCode.RightShift) || Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.Space))
            {
                Miner_Controller.Instance.FirstPersonMode = false;
                FirstPersonShift = false;
                FirstPersonShiftDelayTime = 0;
                if (CurrentCameraState == CameraStates.FirstPerson)
                {
                    CurrentCameraState = CameraStates.PlayerFollow;
                }

                // Converts the player's facing to a quarter turn: atan2(x, z) moved into [0, 2π),
                // divided by π/2 and rounded. Facing +x gives π/2, so factor 1; facing -z gives π,
                // so factor 2, which puts the camera on the +z side behind the player.
                float tempangleAngle = Mathf.Atan2(Player.transform.forward.x, Player.transform.forward.z);

                if (tempangleAngle < 0) { tempangleAngle += Mathf.PI * 2; }
                CameraGameAreaOffsetAngleFactor = Mathf.RoundToInt(tempangleAngle / (Mathf.PI / 2));
            }
        }
    }

    /// <summary>
    /// Switches the camera to its death view and raises onDie.
    /// </summary>
    public void GameOver()
    {
        CurrentCameraState = CameraStates.Die;
        onDie();
    }

    /// <summary>
    /// Positions and aims the main camera for CurrentCameraState each frame. The follow view orbits
    /// the player at horizontal distance CameraGameAreaOffsetZ and height CameraGameAreaOffsetY at
    /// currentAngle, and is pulled in when geometry blocks the line of sight.
    /// </summary>
    void CalculateCameraTargetPosition()
    {
        Vector3 VectorX = new Vector3();

        float nextAngle = (Mathf.Deg2Rad * (180 + (CameraGameAreaOffsetAngleFactor * 90)));

        // Closes 20% of the remaining gap per frame, e.g. going from π toward 3π/2 the first step
        // lands at 1.1π.
        if (currentAngle != nextAngle)
        {
            currentAngle = Mathf.Lerp(currentAngle, nextAngle, 0.2f);
        }

        switch (CurrentCameraState)
        {
            case CameraStates.PlayerFollow:

                // With angle π, sin is 0 and cos is -1, so the camera sits CameraGameAreaOffsetZ
                // units toward -z from the player and CameraGameAreaOffsetY above.
                VectorX.x = Player.transform.position.x + (CameraGameAreaOffsetZ * Mathf.Sin(currentAngle));

                VectorX.y = Player.transform.position.y + CameraGameAreaOffsetY;

                VectorX.z = Player.transform.position.z + (CameraGameAreaOffsetZ * Mathf.Cos(currentAngle));


                RaycastHit hit;
                // The cast starts 0.4 above the player's origin. When it hits anything but the
                // player or a pickup, the camera moves in to the hit distance and rises by the
                // distance it lost: a hit at 1 with offsets 2 and 3 puts it 1 unit out and 4 up.
                if (Physics.Linecast(Player.transform.position + new Vector3(0, 0.4f, 0), VectorX, out hit) && hit.collider.tag != "Player" && hit.collider.tag != "pickups")
                {
                    VectorX.x = Player.transform.position.x + (hit.distance * Mathf.Sin(currentAngle));

                    VectorX.y = Player.transform.position.y + CameraGameAreaOffsetY + CameraGameAreaOffsetZ - hit.distance;

                    VectorX.z = Player.transform.position.z + (hit.distance * Mathf.Cos(currentAngle));

                    Debug.DrawLine(VectorX, Player.transform.position);
                }

                // Keeps the camera over the play area: with gridDims 10, z stays within [0.5, 9.5]
                // and x within [2, 8].
                VectorX.z = Mathf.Clamp(VectorX.z, 0.5f, gridDims - 0.5f);

                VectorX.x = Mathf.Clamp(VectorX.x, 2, gridDims - 2);

                // Side-on (quarter turns 1 and 3) the camera keeps its own z and looks toward the player's x.
                if (CameraGameAreaOffsetAngleFactor % 2 == 0)
                {
                    // Facing along z (even factors), the camera keeps its own x and aims at the
                    // player's z, never at less than 2.
                    Camera.mainCamera.transform.LookAt(new Vector3(Camera.mainCamera.transform.position.x, Player.transform.position.y, Player.transform.position.z < 2 ? 2 : Player.transform.position.z));
                }
                else
                {
                    Camera.mainCamera.transform.LookAt(new Vector3(Player.transform.position.x, Player.transform.position.y, Camera.mainCamera.transform.position.z));
                }

                TargetCameraPosition = VectorX;

                // Frame-rate scaled easing: each frame covers deltaTime of the remaining distance.
                Camera.mainCamera.transform.position = Vector3.Lerp(Camera.mainCamera.transform.position, TargetCameraPosition, 1 * Time.deltaTime);

                break;
            case CameraStates.FirstPerson:

                // Horizontal input turns the player directly, in degrees per frame, while the
                // camera eases to 0.8 above the player's origin and looks one unit ahead.
                float rotate = Input.GetAxis("Horizontal");

                Camera.mainCamera.transform.LookAt(Player.transform.position + (Player.transform.forward) + new Vector3(0, 0.8f, 0));


                Player.transform.Rotate(0, rotate, 0);


                VectorX = Player.transform.position + new Vector3(0, 0.8f, 0);

                TargetCameraPosition = VectorX;

                Camera.mainCamera.transform.position = Vector3.Lerp(Camera.mainCamera.transform.position, TargetCameraPosition, 0.1f);

                break;
            // The position eases toward TargetCameraPosition as last set by another state, while
            // the camera keeps looking at the player.
            case CameraStates.Die:
                VectorX = Player.transform.position + new Vector3(0, 2, 0);

                Camera.mainCamera.transform.position = Vector3.Lerp(Camera.mainCamera.transform.position, TargetCameraPosition, 0.1f);
                Camera.mainCamera.transform.LookAt(Player.transform.position);
                break;
            case CameraStates.OverheadStart:
                // Start view: three units toward -z from the player and CameraGameAreaOffsetY
                // above.
                VectorX.z = Player.transform.position.z - 3;

                VectorX.x = Player.transform.position.x;

                VectorX.y = Player.transform.position.y + CameraGameAreaOffsetY;

                TargetCameraPosition = VectorX;

                Camera.mainCamera.transform.LookAt(new Vector3(Camera.mainCamera.transform.position.x, Player.transform.position.y, Player.transform.position.z < 2 ? 2 : Player.transform.position.z));

                Camera.mainCamera.transform.position = Vector3.Lerp(Camera.mainCamera.transform.position, TargetCameraPosition, 1 * Time.deltaTime);

                // This branch runs every frame; IsInvoking stops it from rescheduling, so
                // startGame fires two seconds after the first call.
                if (!IsInvoking("startGame")) Invoke("startGame", 2);
                break;
        }
    }

    /// <summary>
    /// Leaves the intro: the follow camera takes over, listeners are told the player is enabled and
    /// GO! shows for one second.
    /// </summary>
    void startGame()
    {
        CurrentCameraState = CameraStates.PlayerFollow;
        onPlayerEnabledChanged(true);
        UIAndScoreManager.Instance.displayMessage("GO!", 1);
    }

    /// <summary>
    /// Runs every frame while MineAction is set. It ignores disabled blocks and covered deeper
    /// blocks, starts a chain with the block underfoot, and on each step onto a new block either
    /// extends the chain, when the block is new to it and matches the first block's type, or
    /// resolves it through CheckMiningResult(false).
    /// </summary>
    public void MineBlock()
    {

        int currentBlockIndex = Blocks.IndexOf(CurrentBlock);

        // Layer from the index at 100 blocks per layer: index 173 is layer 1.
        int currentBlockLayer = Mathf.FloorToInt(currentBlockIndex / 100);

        if (EnabledBlockList[currentBlockIndex] == false)
        {
            return;
        }

        // A block below the current level can be mined only once one of the four cells beside the
        // cell above it is gone: for index 155 these are 54, 56, 45 and 65. While all four remain,
        // tap damage is reset and nothing happens. The index guards skip reads that would go below
        // 0.
        if (currentBlockLayer - currentLevel > 0)
        {
            if (
            (currentBlockIndex < 101 || EnabledBlockList[currentBlockIndex - 101]) &&
            EnabledBlockList[currentBlockIndex - 99] &&
            (currentBlockIndex < 110 || EnabledBlockList[currentBlockIndex - 110]) &&
            EnabledBlockList[currentBlockIndex - 90]
            )
            {
                CurrentBlockDamage = 0;
                return;
            }

        }

        // First frame of a chain: the block underfoot starts it, is highlighted half a unit above
        // its centre and is reported through onMineBlock.
        if (BlockChecked == false && BlockChain.Count == 0)
        {
            BlockChain.Add(CurrentBlock);

            GameObject temphighlight = MinerBlocks.addHighlight();

            temphighlight.transform.position = CurrentBlock.transform.position + new Vector3(0, 0.5f, 0);

            blockHighlights.Add(temphighlight);

            onMineBlock(CurrentBlock.transform.position);
        }
        // Only frames where the player has just stepped onto another block can extend the chain.
        if (BlockChecked == true && BlockChain.Count > 0)
        {
            // A block already in the chain or of another type ends the chain without a bounce, so
            // a chain of three or more is then destroyed with isPerfect false.
            if (BlockChain.IndexOf(CurrentBlock) < 0 && BlockBlockTypesDict[CurrentBlock] == BlockBlockTypesDict[BlockChain[0]])
            {

                BlockChain.Add(CurrentBlock);

                GameObject temphighlight = MinerBlocks.addHighlight();

                temphighlight.transform.position = CurrentBlock.transform.position + new Vector3(0, 0.5f, 0);

                blockHighlights.Add(temphighlight);

                onMineBlock(CurrentBlock.transform.position);

                // From the fourth block on, a floating multiplier of Count - 2 appears: four
                // blocks show x2 and five show x3. It is turned toward the camera and removed
                // after two seconds.
                if (BlockChain.Count > 3)
                {
                    float tempangle = currentAngle * Mathf.Rad2Deg;

                    GameObject tempexplode = Instantiate(scoreMultiplier, CurrentBlock.transform.position + new Vector3(0, 1, 0), Quaternion.Euler(0, tempangle + 180, 0)) as GameObject;

                    TextMesh mesh = tempexplode.GetComponent<TextMesh>();

                    mesh.text = "x" + (BlockChain.Count - 3 + 1);

                    Destroy(tempexplode, 2);
                }
            }
            else
            {
                CheckMiningResult(false);
            }
        }
    }
    /// <summary>
    /// Bounce is true in this overload; Update calls it whenever MineAction is off.
    /// </summary>
    public void CheckMiningResult()
    {
        CheckMiningResult(true);
    }
    /// <summary>
    /// Resolves the chain: a chain of at least three, or tap damage over the limit, is queued for
    /// DestroyBlocks, and in either case the chain, MineAction and the highlights are cleared. A
    /// result caused by damage destroys whatever the chain holds, usually the single tapped block.
    /// </summary>
    public void CheckMiningResult(bool bounce)
    {
        int i = BlockChain.Count;

        if (i > 2 || CurrentBlockDamage > CurrentBlockDamageLimit)
        {
            // misshit means the taps, not the chain length, triggered destruction; it never
            // bounces and never drops pickups.
            bool misshit = i > 2 ? false : true;

            CurrentBlockDamage = 0;

            if (misshit)
            {
                isPerfect = false;

                if (CurrentBlock)
                {
                    // Reports block type, chain length and blocks left before the threshold, e.g.
                    // threshold 9 with 4 already destroyed gives 5.
                    onBlockSeqDestroyed(BlockBlockTypesDict[CurrentBlock], i, blockThreshold - layerDestroyedCount[currentLevel]);
                }
            }
            else
            {

                // Bounce comes only through the parameterless overload, i.e. after X is released
                // or Z pressed; a chain broken by a mismatched step gets none.
                if (bounce)
                {
                    isPerfect = true;
                    onBounce();
                }
                else
                {
                    isPerfect = false;
                }

                if (CurrentBlock)
                {
                    onBlockSeqDestroyed(BlockBlockTypesDict[CurrentBlock], i, blockThreshold - layerDestroyedCount[currentLevel]);
                }
            }

            // Copied because the chain is emptied below while DestroyBlocks keeps running over
            // later frames.
            List<GameObject> destroyQueue = new List<GameObject>();

            for (int j = 0; j < i; j++)
            {
                destroyQueue.Add(BlockChain[j]);
            }

            StartCoroutine(DestroyBlocks(destroyQueue));
        }

        // Empties the chain from the front, one removal per original entry.
        while (i-- > 0)
        {
            if (BlockChain[0] != null)
            {
                BlockChain.RemoveAt(0);
            }
        }

        MineAction = false;

        i = blockHighlights.Count;

        while (i-- > 0)
        {
            GameObject temphighlight = blockHighlights[0];

            MinerBlocks.removeHighlight(temphighlight);

            blockHighlights.RemoveAt(0);
        }
    }

    /// <summary>
    /// Shows text for time seconds one unit in front of the player toward the camera, scaled to a
    /// tenth and turned by currentAngle + 180 degrees to face the camera.
    /// </summary>
    public void addGameUpdateText(string str, float time)
    {
        float tempangle = currentAngle * Mathf.Rad2Deg;

        GameObject tempexplode = Instantiate(scoreMultiplier, Player.transform.position - Camera.mainCamera.transform.forward, Quaternion.Euler(0, tempangle + 180, 0)) as GameObject;

        tempexplode.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        TextMesh mesh = tempexplode.GetComponent<TextMesh>();

        mesh.text = str;

        Destroy(tempexplode, time);
    }

    /// <summary>
    /// Same as the overload above, but at a given position.
    /// </summary>
    public void addGameUpdateText(Vector3 pos, string str, float time)
    {
        float tempangle = currentAngle * Mathf.Rad2Deg;

        GameObject tempexplode = Instantiate(scoreMultiplier, pos - Camera.mainCamera.transform.forward, Quaternion.Euler(0, tempangle + 180, 0)) as GameObject;

        tempexplode.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        TextMesh mesh = tempexplode.GetComponent<TextMesh>();

        mesh.text = str;

        Destroy(tempexplode, time);
    }

    /// <summary>
    /// Removes a pickup seven seconds after it spawns, unless it has already been destroyed.
    /// </summary>
    IEnumerator DestroyPickup(AbstractPickup pickup)
    {

        yield return new WaitForSeconds(7f);

        if (pickup)
        {
            MinerBlocks.removePickup(pickup);
        }
    }
    /// <summary>
    /// Destroys queued blocks one at a time from the end of the list, 0.25 s apart, each updating
    /// flags, layer counts, debris, events and optional pickups, then checks whether the current
    /// layer has been cleared.
    /// </summary>
    IEnumerator DestroyBlocks(List<GameObject> destroyQueue)
    {
        int i = destroyQueue.Count;

        // Captured at the start because isPerfect may change while this coroutine waits.
        bool spawnGems = isPerfect;

        while (i-- > 0)
        {
            // Already-destroyed entries still cost a display update and a 0.25 s wait; entries
            // skipped by the continue below cost neither.
            if (destroyQueue[i])
            {
                GameObject curBlock = destroyQueue[i];
                destroyQueue.RemoveAt(i);

                // A block that an explosion has pooled meanwhile is skipped.
                if (!curBlock.active) continue;
                int blockIndex = Blocks.IndexOf(curBlock);

                int blockType = BlockBlockTypesDict[curBlock];

                if (EnabledBlockList[blockIndex])
                {
                    EnabledBlockList[blockIndex] = false;
                }
                // The count goes to the block's own layer, which may be deeper than currentLevel.
                int blockLayer = Mathf.FloorToInt(blockIndex / 100);
                layerDestroyedCount[blockLayer]++;
                if (minerBlocks.BlockTypeDebrisDict[blockType])
                {
                    MinerBlocks.addDebris(blockType, curBlock.transform.position - new Vector3(0, BlockSize / 2, 0));
                }

                onBlockDestroyed(curBlock.transform.position, blockType);

                // Pickups spawn only for perfect chains and only for block types with a pickup
                // prefab; DestroyPickup removes each after 7 s.
                if (spawnGems)
                {

                    if (minerBlocks.BlockTypePickupDict[BlockBlockTypesDict[curBlock]] != null)
                    {
                        AbstractPickup pickup = MinerBlocks.addPickup(blockType, curBlock.transform.position - new Vector3(0, 0.5f, 0));

                        StartCoroutine(DestroyPickup(pickup));
                    }
                }
            }
            // Re-evaluates visibility across the grid after every block, so buried neighbours
            // appear one by one as blocks go.
            UpdateDisplayList();

            yield return new WaitForSeconds(.25f);
        }

        // Negative once more than blockThreshold blocks of the current layer are gone: 10
        // destroyed with a threshold of 9 gives -1, which clears the layer, raises the threshold
        // to 10 and advances currentLevel.
        int remaining = blockThreshold - layerDestroyedCount[currentLevel];
        UIAndScoreManager.Instance.updateRemaining(remaining);
        if (remaining < 0)
        {
            DestroyLayer(currentLevel);
            if (blockThreshold < 70)
            {
                blockThreshold++;
            }
            currentLevel++;
        }
    }

    /// <summary>
    /// Removes a cleared layer's remaining blocks in random order, five per 0.1 s step, marking
    /// them disabled and playing pickup effects 2 units below them; these removals leave
    /// layerDestroyedCount unchanged.
    /// </summary>
    IEnumerator DestroyBlocksInstantly(List<GameObject> destroyQueue)
    {
        int i = destroyQueue.Count;

        while (destroyQueue.Count > 0)
        {
            for (int j = 0; j < 5; j++)
            {
                if (destroyQueue.Count > 0)
                {
                    GameObject block = destroyQueue[Random.Range(0, destroyQueue.Count)];

                    destroyQueue.Remove(block);
                    int blockIndex = Blocks.IndexOf(block);

                    int blockType = BlockBlockTypesDict[block];

                    // A block already pooled is no longer in Blocks, so IndexOf gives -1 and no
                    // flag is touched.
                    if (blockIndex > -1)
                    {
                        EnabledBlockList[blockIndex] = false;
                    }

                    // i starts at the queue length and grows by five per step, so i % 5 never
                    // changes: onBlockDestroyed fires for every block when the length is a
                    // multiple of 5, e.g. 90, and for none when it is, e.g., 37.
                    if (i % 5 == 0)
                    {
                        onBlockDestroyed(block.transform.position, blockType);
                    }

                    MinerBlocks.addPickupFX(block.transform.position - new Vector3(0, 2, 0));
                }
            }
            i += 5;
            UpdateDisplayList();

            yield return new WaitForSeconds(.1f);
        }

    }
    /// <summary>
    /// Clears the rest of a layer: collects its still-enabled blocks, reports the clear, lowers the
    /// walls by one unit and starts DestroyBlocksInstantly.
    /// </summary>
    public void DestroyLayer(int layer)
    {

        int i = 100;

        List<GameObject> layerBlocks = new List<GameObject>();

        while (i-- > 0)
        {
            if (EnabledBlockList[layer * 100 + i])
            {
                layerBlocks.Add(Blocks[layer * 100 + i]);
            }
        }

        // Reads the next layer's count, so layerDestroyedCount needs an entry at currentLevel + 1
        // before a layer is cleared; listeners get that layer's remaining count plus one.
        int remaining = blockThreshold - layerDestroyedCount[currentLevel + 1];

        onLineClear(remaining + 1, currentLevel);
        foreach (GameObject block in groundBlocks)
        {
            block.transform.position -= new Vector3(0, 1, 0);
        }
        StartCoroutine(DestroyBlocksInstantly(layerBlocks));
    }

    /// <summary>
    /// Blast of radius 1.5 centred on the current block, without player damage.
    /// </summary>
    public void CreateExplosion()
    {
        CreateExplosion(CurrentBlock.transform.position, 1.5f);
    }

    public void CreateExplosion(Vector3 pos, float explodeDistance)
    {
        CreateExplosion(pos, explodeDistance, false);
    }
    /// <summary>
    /// Reuses an explosion from the pool and sends resetExplosion so that the object restarts its
    /// effect at the new position.
    /// </summary>
    public void createExplosionObject(Vector3 pos)
    {
        GameObject temp = explosions.GetElement();
        temp.transform.position = pos;
        temp.SendMessage("resetExplosion");

    }
    /// <summary>
    /// Sorts blocks touched by the blast sphere into three distance bands and hands them to
    /// ExplodeBlocks, which removes them in waves.
    /// </summary>
    public void CreateExplosion(Vector3 pos, float explodeDistance, bool playerDamage)
    {
        createExplosionObject(pos);

        if (playerDamage)
        {
            // The player is hit when the blast centre is within explodeDistance; the vector passed
            // points from the blast to the player.
            if ((pos - Player.transform.position).magnitude <= explodeDistance)
            {
                onPlayerHit(Player.transform.position - pos);
            }
        }

        float tempExplodeStepDistance = explodeDistance / 3;

        Collider[] tempBlocks = Physics.OverlapSphere(pos, explodeDistance);

        int i = tempBlocks.Length;

        List<GameObject> tempBlockRange1 = new List<GameObject>();
        List<GameObject> tempBlockRange2 = new List<GameObject>();
        List<GameObject> tempBlockRange3 = new List<GameObject>();

        while (i-- > 0)
        {
            if (tempBlocks[i].gameObject.tag == "blocks")
            {
                // Distance is measured from the blast centre in steps of a third of the radius.
                // Steps 3 and 4 are blocks that the sphere only touches, beyond the radius.
                int j = Mathf.FloorToInt((tempBlocks[i].transform.position - pos).magnitude / tempExplodeStepDistance);

                // With radius 1.5 the step is 0.5: a block centre 0.7 away falls in step 1 and the
                // first wave, 1.6 away in step 3, 2.1 away in step 4, and 2.5 or more is ignored.
                switch (j)
                {
                    case 0:
                    case 1:
                    case 2:
                        tempBlockRange1.Add(tempBlocks[i].transform.gameObject);
                        break;
                    case 3:
                        tempBlockRange2.Add(tempBlocks[i].transform.gameObject);
                        break;
                    case 4:
                        tempBlockRange3.Add(tempBlocks[i].transform.gameObject);
                        break;
                    default:
                        break;
                }
            }
        }

        StartCoroutine(ExplodeBlocks(tempBlockRange1, tempBlockRange2, tempBlockRange3));
    }

    /// <summary>
    /// Removes first-wave blocks in one frame with their type's explosion prefab, then after 0.5 s
    /// the second wave and after another 0.5 s the third with debris, then updates the remaining
    /// count and clears the layer once more than 80 of its blocks are gone.
    /// </summary>
    IEnumerator ExplodeBlocks(List<GameObject> range1, List<GameObject> range2, List<GameObject> range3)
    {
        int i = range1.Count;

        while (i-- > 0)
        {
            GameObject curBlock = range1[i];
            range1.RemoveAt(i);

            // A block pooled since the blast, its cell cleared from below, is skipped, also once a
            // new layer has taken it from the pool.
            if (!curBlock.active) continue;
            int blockIndex = Blocks.IndexOf(curBlock);

            EnabledBlockList[blockIndex] = false;

            int blockLayer = Mathf.FloorToInt(blockIndex / 100);

            layerDestroyedCount[blockLayer]++;

            int blockType = BlockBlockTypesDict[curBlock];

            onBlockDestroyed(curBlock.transform.position, blockType);
            Instantiate(minerBlocks.BlockTypeExplosionDict[blockType], curBlock.transform.position - new Vector3(0, BlockSize / 2, 0), curBlock.transform.rotation);

            // Also disables each block straight above in shallower layers: index 250 clears 150
            // and 50. The loop stops when bi reaches 0, so slot 0 is not cleared this way, and
            // index 100 itself skips the step.
            if (blockIndex > GridWidth * GridHeight)
            {
                int bi = blockIndex - (GridWidth * GridHeight);
                while (bi > 0)
                {
                    EnabledBlockList[bi] = false;
                    bi -= GridWidth * GridHeight;
                }
            }

            UpdateDisplayList();
        }

        // The first wave lands at once; the waits stagger the outer bands.
        yield return new WaitForSeconds(.5f);

        i = range2.Count;

        while (i-- > 0)
        {
            GameObject curBlock = range2[i];
            range2.RemoveAt(i);

            if (!curBlock.active) continue;
            int blockIndex = Blocks.IndexOf(curBlock);

            int blockType = BlockBlockTypesDict[curBlock];

            EnabledBlockList[blockIndex] = false;

            int blockLayer = Mathf.FloorToInt(blockIndex / 100);

            layerDestroyedCount[blockLayer]++;

            if (minerBlocks.BlockTypeDebrisDict[blockType])
            {
                MinerBlocks.addDebris(blockType, curBlock.transform.position - new Vector3(0, BlockSize / 2, 0));
            }
            onBlockDestroyed(curBlock.transform.position, blockType);

            if (blockIndex > GridWidth * GridHeight)
            {
                int bi = blockIndex - (GridWidth * GridHeight);
                while (bi > 0)
                {
                    EnabledBlockList[bi] = false;
                    bi -= GridWidth * GridHeight;
                }
            }

            UpdateDisplayList();
        }
        yield return new WaitForSeconds(.5f);

        i = range3.Count;
        while (i-- > 0)
        {
            GameObject curBlock = range3[i];
            range3.RemoveAt(i);

            if (!curBlock.active) continue;
            int blockIndex = Blocks.IndexOf(curBlock);

            EnabledBlockList[blockIndex] = false;
            int blockType = BlockBlockTypesDict[curBlock];

            int blockLayer = Mathf.FloorToInt(blockIndex / 100);
            layerDestroyedCount[blockLayer]++;
            if (minerBlocks.BlockTypeDebrisDict[blockType])
            {
                MinerBlocks.addDebris(blockType, curBlock.transform.position - new Vector3(0, BlockSize / 2, 0));
            }
            onBlockDestroyed(curBlock.transform.position, blockType);

            if (blockIndex > GridWidth * GridHeight)
            {
                int bi = blockIndex - (GridWidth * GridHeight);
                while (bi > 0)
                {
                    EnabledBlockList[bi] = false;
                    bi -= GridWidth * GridHeight;
                }
            }

            UpdateDisplayList();
        }
        // Clamped at zero for display, unlike in DestroyBlocks.
        int remaining = blockThreshold - layerDestroyedCount[currentLevel];
        if (remaining < 0)
        {
            remaining = 0;
        }
        UIAndScoreManager.Instance.updateRemaining(remaining);
        // Explosions clear a layer only past 80 destroyed blocks, and they leave blockThreshold
        // unchanged.
        if (layerDestroyedCount[currentLevel] > 80)
        {
            DestroyLayer(currentLevel);

            currentLevel++;
        }
    }

    /// <summary>
    /// Drops the chain and stops mining without destroying anything; the highlights stay until the
    /// next CheckMiningResult removes them.
    /// </summary>
    public void CancelCombo()
    {
        int i = BlockChain.Count;

        while (i-- > 0)
        {
            if (BlockChain[0] != null)
            {
                BlockChain.RemoveAt(0);
            }
        }

        MineAction = false;
    }
    /// <summary>
    /// Builds GridDepth layers: the block at column j, row i, layer k sits at x = BlockSize/2 + j *
    /// pitch, z = BlockSize/2 + i * pitch, y = -k * pitch, and is appended so its index is k * 100
    /// + i * 10 + j. Each gets a random type with the matching material, and only layer 0 starts
    /// active.
    /// </summary>
    public void GenerateGrid()
    {
        float blockSizeWithSpacing = BlockSize + BlockSpacing;

        for (int k = 0; k < GridDepth; k++)
        {
            layerDestroyedCount.Add(0);
            for (int i = 0; i < GridHeight; i++)
            {
                for (int j = 0; j < GridWidth; j++)
                {
                    MinerBlocks.BlockTypes tempRandBlockType = MinerBlocks.getRandomBlockType();
                    GameObject newblock = Instantiate (minerBlocks.BLOCK_STANDARD) as GameObject;

                    // The name carries column, row, layer and list index, e.g. block_3_7_1_173.
                    newblock.name = "block_" + j + "_" + i + "_" + k + "_" + Blocks.Count;

                    newblock.tag = "blocks";

                    newblock.transform.localScale = new Vector3(BlockSize, BlockSize, BlockSize);

                    newblock.transform.position = new Vector3(BlockSize / 2 + (j * blockSizeWithSpacing), -k * blockSizeWithSpacing, BlockSize / 2 + (i * blockSizeWithSpacing));

                    newblock.transform.Find("Cube").renderer.material = minerBlocks.BlockTypeMaterialDict[(int)tempRandBlockType];

                    Blocks.Add(newblock);

                    EnabledBlockList.Add(true);

                    BlockBlockTypesDict.Add(newblock, (int)tempRandBlockType);

                    if (k > 0)
                    {
                        newblock.active = newblock.transform.Find("Cube").gameObject.active = false;
                    }

                }
            }
        }
    }

    /// <summary>
    /// Appends one layer below the current bottom, reusing pooled blocks first; every block starts
    /// inactive until updateBlockStatus reveals it.
    /// </summary>
    public void GenerateExtraRow()
    {
        layerDestroyedCount.Add(0);
        float blockSizeWithSpacing = BlockSize + BlockSpacing;

        // Counts layers by slots, null ones included, so with 200 slots the new layer is k = 2 at
        // y = -2 * pitch.
        int k = Blocks.Count / (GridWidth * GridHeight);

        bool reuse = false;

        for (int i = 0; i < GridHeight; i++)
        {
            for (int j = 0; j < GridWidth; j++)
            {
                MinerBlocks.BlockTypes tempRandBlockType = MinerBlocks.getRandomBlockType();
                GameObject newblock;

                if (BlockPoolList.Count > 0)
                {
                    newblock = BlockPoolList[0];
                    BlockPoolList.RemoveAt(0);
                    // reuse stays true for the rest of the call once set; the indexer assignment
                    // below also adds a missing key, so blocks created after the pool runs out are
                    // still recorded.
                    reuse = true;
                }
                else
                {
                    newblock = Instantiate (minerBlocks.BLOCK_STANDARD) as GameObject;
                }

                newblock.name = "block_" + j + "_" + i + "_" + k + "_" + Blocks.Count;

                newblock.tag = "blocks";

                newblock.transform.localScale = new Vector3(BlockSize, BlockSize, BlockSize);

                newblock.transform.position = new Vector3(BlockSize / 2 + (j * blockSizeWithSpacing), -k * blockSizeWithSpacing, BlockSize / 2 + (i * blockSizeWithSpacing));

                newblock.transform.Find("Cube").renderer.material = minerBlocks.BlockTypeMaterialDict[(int)tempRandBlockType];

                Blocks.Add(newblock);

                EnabledBlockList.Add(true);

                if (reuse)
                {
                    BlockBlockTypesDict[newblock] = (int)tempRandBlockType;
                }
                else
                {
                    BlockBlockTypesDict.Add(newblock, (int)tempRandBlockType);
                }

                newblock.active = newblock.transform.Find("Cube").gameObject.active = false;

            }
        }
    }

    public void AddTNT()
    {
    }

    public void addCreeper()
    {
    }

    /// <summary>
    /// Re-evaluates every slot; the loop reads Count on each pass, so a layer added by
    /// GenerateExtraRow during the pass is also processed.
    /// </summary>
    public void UpdateDisplayList()
    {
        for (int i = 0; i < EnabledBlockList.Count; i++)
        {
            updateBlockStatus(i);
        }

        Debug.Log("display list updated");
    }

    void updateBlockStatus(int i)
    {
        // A destroyed block is hidden, moved to the pool and its slot set to null, so this happens
        // once per block.
        if (!EnabledBlockList[i])
        {
            if (Blocks[i] != null)
            {
                Blocks[i].transform.Find("Cube").gameObject.active = Blocks[i].active = false;
                BlockPoolList.Add(Blocks[i]);
                Blocks[i] = null;
            }
        }
        else
        {

            GameObject currentBlock = Blocks[i];

            // An enabled layer-0 block is shown. A deeper block is shown when the block above it
            // or one of its four index neighbours (±1, ±GridWidth) is gone, and hidden otherwise.
            if (i >= GridWidth * GridHeight)
            {
                if (
                        !EnabledBlockList[i - (GridWidth * GridHeight)]
                        || !EnabledBlockList[i - 1]
                        || (i + 1 < EnabledBlockList.Count && !EnabledBlockList[i + 1])
                        || (i + GridWidth < EnabledBlockList.Count && !EnabledBlockList[i + GridWidth])
                        || !EnabledBlockList[i - GridWidth]
                        )
                {
                    int blockType = BlockBlockTypesDict[currentBlock];

                    currentBlock.transform.Find("Cube").gameObject.active = currentBlock.active = true;

                    // Revealing a block in the last layer adds a new layer beneath: with 200
                    // slots, revealing index 150 calls GenerateExtraRow, after which there are 300
                    // slots and that layer no longer triggers it.
                    if (i > Blocks.Count - GridWidth * GridHeight)
                    {
                        GenerateExtraRow();
                    }
                }
                else
                {
                    currentBlock.transform.Find("Cube").gameObject.active = currentBlock.active = false;
                }
            }
            else
            {
                currentBlock.transform.Find("Cube").gameObject.active = currentBlock.active = true;
            }
        }
    }

    /// <summary>
    /// Builds eight wall cubes in a 3 by 3 tiling around the grid's square, leaving the centre tile
    /// open for the blocks.
    /// </summary>
    public void GenerateGround()
    {
        // With the defaults gridDims is 10. The cubes are 10 by 30 by 10 centred at y = -10.5, so
        // their tops are at 4.5. Their centres at -5, 5 and 15 on each axis, halved with integer
        // division, cover -10 to 20 except the middle tile.
        gridDims = Mathf.FloorToInt(GridWidth * (BlockSize + BlockSpacing));
        GameObject terrain1 = GameObject.CreatePrimitive(PrimitiveType.Cube);
        terrain1.transform.localScale = new Vector3(((gridDims)), 30, ((gridDims)));
        terrain1.transform.position = new Vector3(-(gridDims) / 2, -10.5f, ((gridDims) + (gridDims / 2)));
        terrain1.renderer.sharedMaterial = minerBlocks.MATERIAL_SURROUND;
        terrain1.layer = 11;
        groundBlocks.Add(terrain1);

        GameObject terrain2 = GameObject.CreatePrimitive(PrimitiveType.Cube);
        terrain2.transform.localScale = new Vector3(((gridDims)), 30, ((gridDims)));
        terrain2.transform.position = new Vector3(-(gridDims) / 2, -10.5f, ((gridDims) / 2));
        terrain2.renderer.sharedMaterial = minerBlocks.MATERIAL_SURROUND;
        terrain2.layer = 11;
        groundBlocks.Add(terrain2);

        GameObject terrain3 = GameObject.CreatePrimitive(PrimitiveType.Cube);
        terrain3.transform.localScale = new Vector3(((gridDims)), 30, ((gridDims)));
        terrain3.transform.position = new Vector3(-(gridDims) / 2, -10.5f, -((gridDims) / 2));
        terrain3.renderer.sharedMaterial = minerBlocks.MATERIAL_SURROUND;
        terrain3.layer = 11;
        groundBlocks.Add(terrain3);

        GameObject terrain4 = GameObject.CreatePrimitive(PrimitiveType.Cube);
        terrain4.transform.localScale = new Vector3(((gridDims)), 30, ((gridDims)));
        terrain4.transform.position = new Vector3(((gridDims) / 2), -10.5f, ((gridDims) + (gridDims / 2)));
        terrain4.renderer.sharedMaterial = minerBlocks.MATERIAL_SURROUND;
        terrain4.name = "terrainMT";
        terrain4.layer = 11;
        groundBlocks.Add(terrain4);

        GameObject terrain5 = GameObject.CreatePrimitive(PrimitiveType.Cube);
        terrain5.transform.localScale = new Vector3(((gridDims)), 30, ((gridDims)));
        terrain5.transform.position = new Vector3((gridDims) / 2, -10.5f, -((gridDims) / 2));
        terrain5.renderer.sharedMaterial = minerBlocks.MATERIAL_SURROUND;
        terrain5.name = "terrainMB";
        terrain5.layer = 11;
        groundBlocks.Add(terrain5);

        GameObject terrain6 = GameObject.CreatePrimitive(PrimitiveType.Cube);
        terrain6.transform.localScale = new Vector3(((gridDims)), 30, ((gridDims)));
        terrain6.transform.position = new Vector3(((gridDims) + (gridDims / 2)), -10.5f, ((gridDims) + (gridDims / 2)));
        terrain6.renderer.sharedMaterial = minerBlocks.MATERIAL_SURROUND;
        terrain6.layer = 11;
        groundBlocks.Add(terrain6);

        GameObject terrain7 = GameObject.CreatePrimitive(PrimitiveType.Cube);
        terrain7.transform.localScale = new Vector3(((gridDims)), 30, ((gridDims)));
        terrain7.transform.position = new Vector3(((gridDims) + (gridDims / 2)), -10.5f, ((gridDims) / 2));
        terrain7.renderer.sharedMaterial = minerBlocks.MATERIAL_SURROUND;
        terrain7.layer = 11;
        groundBlocks.Add(terrain7);

        GameObject terrain8 = GameObject.CreatePrimitive(PrimitiveType.Cube);
        terrain8.transform.localScale = new Vector3(((gridDims)), 30, ((gridDims)));
        terrain8.transform.position = new Vector3(((gridDims) + (gridDims / 2)), -10.5f, -((gridDims) / 2));
        terrain8.renderer.sharedMaterial = minerBlocks.MATERIAL_SURROUND;
        terrain8.layer = 11;
        groundBlocks.Add(terrain8);

        foreach (GameObject block in groundBlocks)
        {
            block.tag = "walls";
            block.isStatic = true;
        }
    }

    /// <summary>
    /// Maps the player's world position to a grid cell: column from x, row from z and layer from y,
    /// each floored by the pitch.
    /// </summary>
    public Vector3 CalculateGridPosition()
    {
        float x = Mathf.Clamp(Mathf.Floor(Player.transform.position.x / (BlockSize + BlockSpacing)), 0, GridWidth);
        float y = Mathf.Clamp(Mathf.Floor(Player.transform.position.z / (BlockSize + BlockSpacing)), 0, GridHeight);

        // The layer is floor(y / pitch) clamped to [-layers, 0] and negated on return: a player at
        // (3.4, -0.2, 7.9) gives (3, 1, 7).
        float z = Mathf.Clamp(Mathf.Floor(Player.transform.position.y / (BlockSize + BlockSpacing)), (-Blocks.Count / (GridWidth * GridHeight)), 0);

        return new Vector3(x, -z, y);
    }

    /// <summary>
    /// Turns a cell from CalculateGridPosition into a Blocks index: (3, 1, 7) gives 3 + 100 + 70 =
    /// 173. x is taken modulo GridWidth, so the clamp value 10 wraps to column 0, and the result is
    /// null for a pooled slot.
    /// </summary>
    public GameObject GetBlockAtGridPosition(Vector3 gridref)
    {
        int x = Mathf.FloorToInt(gridref.x % GridWidth);
        int z = Mathf.FloorToInt(gridref.z * GridWidth);
        int y = Mathf.FloorToInt(gridref.y * GridWidth * GridHeight);
        return Blocks[x + y + z];
    }

    /// <summary>
    /// Forwards a hit reported elsewhere to onPlayerHit listeners.
    /// </summary>
    public void notifyPlayerHit(Vector3 dir)
    {
        onPlayerHit(dir);
    }

    /// <summary>
    /// Reports a collected pickup and plays the pickup effect 1.5 units below its position.
    /// </summary>
    public void notifyGetPickup(int pickupType, Vector3 pos)
    {
        onGetPickup(pickupType, pos);
        MinerBlocks.addPickupFX(pos - new Vector3(0, 1.5f, 0));
    }

    public void notifyGetPowerup(int powerupType, Vector3 pos)
    {
    }
}
