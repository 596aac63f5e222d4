/*
 * Holds the per-block-type assets and object pools for debris, pickups, highlights and pickup
 * effects, plus the fading ground color. Awake builds the dictionaries with int keys 0–6 in
 * BlockTypes order and creates the pools, so the static helpers, which all go through Instance,
 * need Awake to have run first. Each add helper takes an object from a pool and its remove
 * counterpart hands it back. getRandomBlockType widens the range of block types as more lines are
 * cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MinerBlocks : MonoBehaviour
{
	
	public static MinerBlocks Instance;
	
	public Color[] GroundColors;
	public Color[] BlockColors;
	
	public Color COLOR_ONE;
	public Color COLOR_TWO;
	public Color COLOR_DIRT;
	public Color COLOR_REDSTONE;
	public Color COLOR_FIVE;
	public Color COLOR_SIX;
	public Color COLOR_SEVEN;
	
	public GameObject BLOCK_STANDARD;
	public GameObject HIGHLIGHT_STANDARD;
	public GameObject HIGHLIGHT_STONE;
	public GameObject HIGHLIGHT_GREEN;
	public GameObject HIGHLIGHT_DIRT;
	public GameObject HIGHLIGHT_REDSTONE;
	
	public Material MATERIAL_STANDARD;
	
	public Material MATERIAL_ONE;
	public Material MATERIAL_TWO;
	public Material MATERIAL_DIRT;
	public Material MATERIAL_REDSTONE;
	public Material MATERIAL_FIVE;
	public Material MATERIAL_SIX;
	public Material MATERIAL_SEVEN;
	
	public Material MATERIAL_GREEN;
	public Material MATERIAL_TNT;
	public Material MATERIAL_SURROUND;
	
	public GameObject EXPLODE_DEFAULT;
	public GameObject DEBRIS_ONE;
	public GameObject DEBRIS_TWO;
	public GameObject DEBRIS_DIRT;
	public GameObject DEBRIS_REDSTONE;
	public GameObject DEBRIS_FIVE;
	public GameObject DEBRIS_SIX;
	public GameObject DEBRIS_SEVEN;
	public GameObject DEBRIS_GREEN;
	public GameObject DEBRIS_TNT;
	
	public GameObject PICKUP_GENERIC;
	public Material PICKUP_ONE;
	public Material PICKUP_TWO;
	public Material PICKUP_DIRT;
	public Material PICKUP_REDSTONE;
	public Material PICKUP_FIVE;
	public Material PICKUP_SIX;
	public Material PICKUP_SEVEN;
	
	public Material PICKUP_MAT_ONE;
	
	public GameObject FXPICKUP;

	public Dictionary<int, GameObject> BlockTypeBlockPrefabDict = new Dictionary<int, GameObject>();
	public Dictionary<int, Material> BlockTypeMaterialDict = new Dictionary<int, Material>();
	public Dictionary<int, GameObject> BlockTypeHighlightDict = new Dictionary<int, GameObject>();
	public Dictionary<int, GameObject> BlockTypeDebrisDict = new Dictionary<int, GameObject>();
	public Dictionary<int, GameObject> BlockTypeExplosionDict = new Dictionary<int, GameObject>();
	public Dictionary<int, Material> BlockTypePickupDict = new Dictionary<int, Material>();
	public Dictionary<int, GameObject> PickupTypeFXDict = new Dictionary<int, GameObject>();

	public Dictionary<int, PoolingSystem<GameObject>> BlockTypeDebrisPoolDict = new Dictionary<int, PoolingSystem<GameObject>>();

	/// <summary>
	/// Enum order gives the int keys 0–6 used by the dictionaries filled in Awake.
	/// </summary>
	public enum BlockTypes {ONE, TWO, DIRT, REDSTONE, FIVE, SIX, SEVEN}

	public PoolingSystem<AbstractPickup> DiamondPool;
	public PoolingSystem<GameObject> HighlightPool;
	public PoolingSystem<GameObject> PickupFXPool;


	public PoolingSystem<GameObject> DebrisOnePool;
	public PoolingSystem<GameObject> DebrisTwoPool;
	public PoolingSystem<GameObject> DebrisDirtPool;
	public PoolingSystem<GameObject> DebrisRedStonePool;
	public PoolingSystem<GameObject> DebrisFivePool;
	public PoolingSystem<GameObject> DebrisSixPool;
	public PoolingSystem<GameObject> DebrisSevenPool;

	/// <summary>
	/// Index into GroundColors of the color MATERIAL_SURROUND fades toward.
	/// </summary>
	private int _currentGroundColorIndex = 0;
	
	
	public int currentGroundColorIndex{
		get{
			return _currentGroundColorIndex;
		}
		set{
			// Wraps only at the end: with four colors, setting 4 or 5 gives 0. Each assignment
			// starts a fresh fade coroutine.
			if(value >= GroundColors.Length)
				_currentGroundColorIndex = 0;
			else
				_currentGroundColorIndex = value;
			
			StartCoroutine(cycleGroundColor());
		}
	}
	
	IEnumerator cycleGroundColor(){
		// Each step moves the color 2×deltaTime of the remaining way, about 3% at 60 frames per
		// second, so the fade slows as it nears the target.
		while(MATERIAL_SURROUND.color != GroundColors[_currentGroundColorIndex]){
			MATERIAL_SURROUND.color = Color.Lerp(MATERIAL_SURROUND.color, GroundColors[_currentGroundColorIndex], 2*Time.deltaTime);
			yield return new WaitForSeconds(Time.deltaTime);
		}
	}
	
	void Awake(){
		// Set first, which starts the fade and so needs GroundColors to hold at least one color.
		currentGroundColorIndex = 0;
		
		// Only the first instance registers; the static helpers all use it.
		if(!Instance)
			Instance = this;
			
		BlockTypeMaterialDict.Add(0, MATERIAL_ONE);
		BlockTypeMaterialDict.Add(1, MATERIAL_TWO);
		BlockTypeMaterialDict.Add(2, MATERIAL_DIRT);
		BlockTypeMaterialDict.Add(3, MATERIAL_REDSTONE);
		BlockTypeMaterialDict.Add(4, MATERIAL_FIVE);
		BlockTypeMaterialDict.Add(5, MATERIAL_SIX);
		BlockTypeMaterialDict.Add(6, MATERIAL_SEVEN);
		
		
		BlockTypeDebrisDict.Add(0, DEBRIS_ONE);
		BlockTypeDebrisDict.Add(1, DEBRIS_TWO);
		BlockTypeDebrisDict.Add(2, DEBRIS_DIRT);
		BlockTypeDebrisDict.Add(3, DEBRIS_REDSTONE);
		BlockTypeDebrisDict.Add(4, DEBRIS_FIVE);
		BlockTypeDebrisDict.Add(5, DEBRIS_SIX);
		BlockTypeDebrisDict.Add(6, DEBRIS_SEVEN);
		
		BlockTypeExplosionDict.Add(0, EXPLODE_DEFAULT);
		BlockTypeExplosionDict.Add(1, EXPLODE_DEFAULT);
		BlockTypeExplosionDict.Add(2, EXPLODE_DEFAULT);
		BlockTypeExplosionDict.Add(3, EXPLODE_DEFAULT);
		BlockTypeExplosionDict.Add(4, EXPLODE_DEFAULT);
		BlockTypeExplosionDict.Add(5, EXPLODE_DEFAULT);
		BlockTypeExplosionDict.Add(6, EXPLODE_DEFAULT);
		
		BlockTypePickupDict.Add(0, PICKUP_ONE);
		BlockTypePickupDict.Add(1, PICKUP_TWO);
		BlockTypePickupDict.Add(2, PICKUP_DIRT);
		BlockTypePickupDict.Add(3, PICKUP_REDSTONE);
		BlockTypePickupDict.Add(4, PICKUP_FIVE);
		BlockTypePickupDict.Add(5, PICKUP_SIX);
		BlockTypePickupDict.Add(6, PICKUP_SEVEN);

		// DiamondPool hands out AbstractPickup components built from PICKUP_GENERIC, which
		// addPickup and addPickupExplosion then position and recolor.
		DiamondPool = new PoolingSystem<AbstractPickup>(PICKUP_GENERIC, 3);
		HighlightPool = new PoolingSystem<GameObject>(HIGHLIGHT_STANDARD, 3);
		PickupFXPool = new PoolingSystem<GameObject>(FXPICKUP, 3);

		DebrisOnePool = new PoolingSystem<GameObject>(DEBRIS_ONE, 3);
		DebrisTwoPool = new PoolingSystem<GameObject>(DEBRIS_TWO, 3);
		DebrisDirtPool = new PoolingSystem<GameObject>(DEBRIS_DIRT, 3);
		DebrisRedStonePool = new PoolingSystem<GameObject>(DEBRIS_REDSTONE, 3);
		DebrisFivePool = new PoolingSystem<GameObject>(DEBRIS_FIVE, 3);
		DebrisSixPool = new PoolingSystem<GameObject>(DEBRIS_SIX, 3);
		DebrisSevenPool = new PoolingSystem<GameObject>(DEBRIS_SEVEN, 3);


		// Debris pools are keyed like the prefab dictionaries, so removeDebris returns an object
		// to the pool of the type passed in.
		BlockTypeDebrisPoolDict.Add(0, DebrisOnePool);
		BlockTypeDebrisPoolDict.Add(1, DebrisTwoPool);
		BlockTypeDebrisPoolDict.Add(2, DebrisDirtPool);
		BlockTypeDebrisPoolDict.Add(3, DebrisRedStonePool);
		BlockTypeDebrisPoolDict.Add(4, DebrisFivePool);
		BlockTypeDebrisPoolDict.Add(5, DebrisSixPool);
		BlockTypeDebrisPoolDict.Add(6, DebrisSevenPool);

		
	}
	
	
	
	/// <summary>
	/// Places quantity pickups of blocktype's material at pos, each at its own angle step around
	/// the ring. A type without a pickup material spawns none, and a key outside 0–6 throws
	/// KeyNotFoundException.
	/// </summary>
	public static void addPickupExplosion(int blocktype,Vector3 pos, int quantity){
		
		if(Instance.BlockTypePickupDict[blocktype]){
			// For example, 10 pickups are spaced 36 degrees apart, and 7 give 51.43.
			float offset = 360f / quantity;
			for(int i=0; i<quantity; ++i){
				AbstractPickup diamond = Instance.DiamondPool.GetElement();
				diamond.resetPickup(pos, i*offset, 1f);
				diamond.renderer.material = Instance.BlockTypePickupDict[blocktype];
			}
		}
	}
	
	public static AbstractPickup addPickup(int blocktype, Vector3 pos){
		
		// Returns null when the type has no pickup material, so callers need a null check.
		if(Instance.BlockTypePickupDict[blocktype]){
			AbstractPickup diamond = Instance.DiamondPool.GetElement();
			diamond.resetPickup(pos);
			diamond.renderer.material = Instance.BlockTypePickupDict[blocktype];
			return diamond;
		}else
			return null;
	}
	
	public static void removePickup(AbstractPickup pickup){
		Instance.DiamondPool.ReleaseElement(pickup, false);
	}
	
	/// <summary>
	/// The effect is only positioned; it stays out of the pool until removePickupFX returns it.
	/// </summary>
	public static GameObject addPickupFX(Vector3 pos){
		GameObject fx = Instance.PickupFXPool.GetElement();
		fx.transform.position = pos;
		
		return fx;
	}
	
	public static void removePickupFX(GameObject pickupfx){
		Instance.PickupFXPool.ReleaseElement(pickupfx, true);
	}
	
	public static GameObject addDebris(int blockType, Vector3 pos){
		PoolingSystem<GameObject> pool = Instance.BlockTypeDebrisPoolDict[blockType];
		GameObject bgd = pool.GetElement();
		bgd.transform.position = pos;
		// Pooled debris is reused, so resetDebris is sent to its components each time it is handed
		// out.
		bgd.SendMessage("resetDebris");
		
		return bgd;
	}
	
	public static void removeDebris(int blockType, GameObject debris){
		// blockType must match the one passed to addDebris, or the object joins another type's
		// pool.
		PoolingSystem<GameObject> pool = Instance.BlockTypeDebrisPoolDict[blockType];
		pool.ReleaseElement(debris, true);
		Debug.Log("debris removed");
	}
	
	public static GameObject addHighlight(){
		GameObject hi = Instance.HighlightPool.GetElement();
		return hi;
	}
	
	public static void removeHighlight(GameObject highlight){
		Instance.HighlightPool.ReleaseElement(highlight, true);
	}
	
    /// <summary>
    /// Random.Range excludes its upper int bound. Up to 3 lines gives ONE–REDSTONE, 4–6 adds FIVE,
    /// 7–9 adds SIX and 10 or more allows all seven; e.g. 5 lines draws from 0–4.
    /// </summary>
    public static MinerBlocks.BlockTypes getRandomBlockType(){
		MinerBlocks.BlockTypes type;
		
		int clearedLines = UIAndScoreManager.Instance.linesCleared;
		
		if(clearedLines <= 3){
			type = (MinerBlocks.BlockTypes)(Random.Range((int)0, (int)4));
		}else if(clearedLines <= 6){
			type = (MinerBlocks.BlockTypes)(Random.Range((int)0, (int)5));
		}else if(clearedLines <= 9){
			type = (MinerBlocks.BlockTypes)(Random.Range((int)0, (int)6));
		}else
			type = (MinerBlocks.BlockTypes)(Random.Range((int)0, (int)7));
		
		return type;
	}
}
