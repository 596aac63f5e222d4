/*
 * Pickup whose reported block type is the gold pickup constant.
 */
using UnityEngine;

public class GoldPickup : AbstractPickup {

	
	protected override void initBlockType()
	{
	
		this.blockType = BM.PICKUP_GOLD;
	}
}
