/*
 * Spawns, tracks and removes creeper enemies. Creepers come from a pool, get a block type and
 * matching material, join the enemies list and report player hits through onPlayerHit. They spawn
 * on line clears and, while isTimerActive is set, on a repeating timer. Destroyed blocks kill
 * tracked enemies close to them. Both removal paths unsubscribe the hit handler, drop the enemy
 * from the list, lower EnemyCounter and return the object to the pool.
 */
using System.Collections.Generic;
using UnityEngine;


public class EnemyManager : MonoBehaviour
{
    public static EnemyManager Instance;
    MisterMinerPrototype mm;
    
    public GameObject Creeper;

    List<AbstractEnemy> enemies = new List<AbstractEnemy>();
    
    public GameObject Zombie;
    
    
    float time;
    /// <summary>
    /// Seconds between timer spawns; Update counts time down from this and resets it on each spawn.
    /// </summary>
    float mobDelay = 30f;
    
    /// <summary>
    /// Raised in CreateCreeper(Vector3) and lowered on each removal; maxEnemies caps only the timer
    /// spawns, not the line-clear ones.
    /// </summary>
    public int EnemyCounter;
    int maxEnemies = 4;
    int levelToStartSpawningEnemies = 1;
    PoolingSystem<GameObject> enemyPool;
    
    public Dictionary<int, Material> BlockTypeMaterialDict = new Dictionary<int, Material>();
    
    public Material MAT_ONE;
    public Material MAT_TWO;
    public Material MAT_DIRT;
    public Material MAT_REDSTONE;
    public Material MAT_FIVE;
    public Material MAT_SIX;
    public Material MAT_SEVEN;

    public bool isTimerActive = false;

    public GameObject EXPLOSION_OBJECT;
	
	
	/// <summary>
	/// Keys 0–6 follow the MinerBlocks.BlockTypes order, so a creeper's blockType indexes this
	/// dictionary directly.
	/// </summary>
	void Awake (){
		BlockTypeMaterialDict.Add(0, MAT_ONE);
        BlockTypeMaterialDict.Add(1, MAT_TWO);
        BlockTypeMaterialDict.Add(2, MAT_DIRT);
        BlockTypeMaterialDict.Add(3, MAT_REDSTONE);
        BlockTypeMaterialDict.Add(4, MAT_FIVE);
        BlockTypeMaterialDict.Add(5, MAT_SIX);
        BlockTypeMaterialDict.Add(6, MAT_SEVEN);
        
	}

    // Use this for initialization
    void Start ()
    {
    	Instance = this;
    	
        time = mobDelay;
        
        mm = MisterMinerPrototype.Instance;
        
        mm.onBlockDestroyed += onBlockDestroyed;
	    mm.onLineClear += onLineClear;
        
        enemyPool = new PoolingSystem<GameObject>(Creeper, 1);
    }

    // Update is called once per frame
    void Update ()
    {
        if(isTimerActive){
		    time -= Time.deltaTime;
		    if(time<0){
		        time = mobDelay;
		        if(EnemyCounter < maxEnemies){
		            CreateCreeper();
		        }
		    }
		}
    }

    /// <summary>
    /// Spreads up to four creepers over the corners at x and z of 0.5 or 9.5, height 5. The second
    /// is diagonal to the first, the third flips only x and the fourth flips both, e.g. (0.5,9.5),
    /// (9.5,0.5), (0.5,0.5), (9.5,9.5). Quantities above four still spawn four.
    /// </summary>
    public void CreateCreeper(int quantity){
        int blockX = UnityEngine.Random.Range(0,2);
        int blockZ = UnityEngine.Random.Range(0,2);

        Vector3 pos = new Vector3(((blockX==0)? 0.5f : 9.5f), 5f, ((blockZ==0)? 0.5f : 9.5f));

        
        CreateCreeper(pos);
        if(quantity > 1){
        	blockX = (blockX==0)? 1 : 0;
        	blockZ = (blockZ==0)? 1 : 0;
        	pos = new Vector3(((blockX==0)? 0.5f : 9.5f), 5f, ((blockZ==0)? 0.5f : 9.5f));
        	CreateCreeper(pos);
        }
        if(quantity > 2){
        	blockX = (blockX==0)? 1 : 0;
        	pos = new Vector3(((blockX==0)? 0.5f : 9.5f), 5f, ((blockZ==0)? 0.5f : 9.5f));
        	CreateCreeper(pos);
        }
        if(quantity > 3){
        	blockX = (blockX==0)? 1 : 0;
        	blockZ = (blockZ==0)? 1 : 0;
        	pos = new Vector3(((blockX==0)? 0.5f : 9.5f), 5f, ((blockZ==0)? 0.5f : 9.5f));
        	CreateCreeper(pos);
        }
    }

    public void CreateCreeper(){
        int blockX = UnityEngine.Random.Range(0,2);
        int blockZ = UnityEngine.Random.Range(0,2);

        Vector3 pos = new Vector3(((blockX==0)? 0.5f : 9.5f), 5f, ((blockZ==0)? 0.5f : 9.5f));

        
        CreateCreeper(pos);
    }

    public void CreateCreeper(Vector3 pos){
        EnemyCounter++;

        GameObject crp = enemyPool.GetElement();
        crp.transform.position = pos;
        crp.GetComponent<Creeper>().activate();
        // Type 2 (DIRT) until more than three lines are cleared, then a random type whose range
        // widens with lines cleared.
        int mat = 2;
        if(UIAndScoreManager.Instance.linesCleared > 3)
        	mat = ((int)MinerBlocks.getRandomBlockType());
        
        crp.GetComponent<Creeper>().blockType = mat;
        crp.GetComponent<Creeper>().rendererObj.renderer.material = BlockTypeMaterialDict[mat];
        enemies.Add(crp.GetComponent<Creeper>());
        
        // Subscribed on every spawn, so each removal path unsubscribes before the pooled object is
        // reused.
        crp.GetComponent<Creeper>().onPlayerHit += this.onPlayerHit;
        
        Debug.Log("creeper created at "+pos);
    }

    public void DestroyCreeper(AbstractEnemy creeper){
        // Taken off the list first, so that the blocks its own blast breaks do not kill it again.
        enemies.Remove(creeper);
        MisterMinerPrototype.Instance.CreateExplosion(creeper.transform.position, 2, true);
        creeper.onPlayerHit -= onPlayerHit;
        enemyPool.ReleaseElement(creeper.gameObject, true);
        EnemyCounter--;
    }
    
    public void KillEnemy(AbstractEnemy enemy, int blockType){
    	Debug.Log("killng enemy");
    	enemy.onPlayerHit -= onPlayerHit;
    	// Only an enemy killed by a block of its own type, other than DIRT, drops a ring of 10
    	// pickups.
    	if(enemy.blockType == blockType && blockType != 2)
    		MinerBlocks.addPickupExplosion(blockType, enemy.transform.position, 10);
    	MisterMinerPrototype.Instance.createExplosionObject(enemy.transform.position);
    	enemies.Remove(enemy);
    	EnemyCounter--;
    	enemyPool.ReleaseElement(enemy.gameObject, true);
    }
    
    public void KillEnemiesWithinArea(Vector3 pos, float radius, int blockType){
    	// Victims are gathered first because KillEnemy removes from enemies, which would break the
    	// foreach over that list.
    	List<AbstractEnemy> toRemove = new List<AbstractEnemy>();
    	
    	float rad = radius*radius;
    	
    	foreach(AbstractEnemy crp in enemies){
    		Debug.Log("dist to enemy is: "+ (crp.transform.position - pos).magnitude);
    		// Squared distances avoid a square root: with radius 1, an enemy 0.8 away gives 0.64 <
    		// 1 and dies.
    		if((crp.transform.position-pos).sqrMagnitude < rad)
    			toRemove.Add(crp);
    	}
    	
    	while(toRemove.Count > 0){
    		// Scoring reads the position before KillEnemy returns the object to the pool.
    		UIAndScoreManager.Instance.onKillEnemy(toRemove[0].transform.position);
    		KillEnemy(toRemove[0], blockType);
			toRemove.RemoveAt(0);		
    	}
    }
    
    public void onBlockDestroyed(Vector3 blockPos, int blockType){
    	KillEnemiesWithinArea(blockPos, 1f, blockType);
    }
    
    public void onLineClear(int remaining, int currentLevel){
        
        // Spawn counts by level: 1–5 one, 6–10 two, 11–15 three, 16 and up four; e.g. level 12
        // spawns three.
        if(currentLevel >= levelToStartSpawningEnemies){
        	if(currentLevel > 15)
        		CreateCreeper(4);
        	else if(currentLevel > 10)
        		CreateCreeper(3);
        	else if(currentLevel > 5)
        		CreateCreeper(2);
        	else
        		CreateCreeper(1);
        }
        
    }
    
    public void onPlayerHit(AbstractEnemy enemy, Vector3 dir){
    	Debug.Log("EnemyManager >> enemy has hit player");
        // The knockback direction is the enemy's facing with its vertical part removed; the dir
        // argument is not used.
        mm.notifyPlayerHit(new Vector3(enemy.transform.forward.x, 0,enemy.transform.forward.z));
    }

}
