using UnityEngine;

/// <summary>
/// Adds no abilities; movement and miner contact come from AbstractEnemy.
/// </summary>
public class SimpleEnemy : AbstractEnemy
{
	 // the spidey's not making any sounds yet! 
	protected override void extendedAbilityStart()
    {
      
    }
    protected override void extendedAbilities()
    {
    }
}
