using UnityEngine;

/// <summary>
/// Block constants: the blocks' physics layer and the block types that score and pickups are keyed by.
/// </summary>
public class BM {
	// The ground ring uses layer 11, so the blocks take another user layer.
	public const int LAYER_BLOCKS = 8;

	public const int STONE = (int)MinerBlocks.BlockTypes.ONE;
	public const int GOLD = (int)MinerBlocks.BlockTypes.TWO;
	public const int DIRT = (int)MinerBlocks.BlockTypes.DIRT;
	public const int REDSTONE = (int)MinerBlocks.BlockTypes.REDSTONE;

	// The gem pickup is gold.
	public const int PICKUP_GOLD = GOLD;
}
