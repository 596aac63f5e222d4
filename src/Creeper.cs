using UnityEngine;
using System.Collections;

/// <summary>
/// Walks at the miner and explodes a second after closing within 0.5 units.
/// </summary>
public class Creeper : AbstractEnemy
{
    float explodeDelay = 1f;

    // extended function to start, set animation speed
    protected override void extendedAbilityStart()
    {
        animation["walk"].speed = 2;
    }

    // extended function to each frame, starts the explosion once close to the player
    protected override void extendedAbilities()
    {
        if (isActive && distanceToPlayer < 0.5) {
            // Clearing isActive first ensures the explosion starts only once.
            isActive = false;
            StartCoroutine(explode());
        } 
    }

    IEnumerator explode() {
        speed = 0f;
        yield return new WaitForSeconds(explodeDelay);
        EnemyManager.Instance.DestroyCreeper(this);
    }

    // perform any initial operations, such as showing the enemy
    public void activate()
    {
        activate(1f);
    }

    /// <summary>
    /// Also binds player to the current miner.
    /// </summary>
    public void activate(float newSpeed)
    {
        speed = newSpeed;
        isActive = true;
        player = Miner_Controller.Instance.gameObject;
    }

    // perform any deactivation operations, such as hiding the enemy
    public void deActivate()
    {
        isActive = false;
    }
}
