/*
 * A point light tied to a block and placed at the centre of that block's cell.
 */
using UnityEngine;

public class LocalLightBlock : LocalLight
{
	public Block Block { get; }

	public BlockPos BlockPos { get; }

	public LocalLightBlock(Block block, BlockPos blockPos) : base(blockPos.X + 0.5f, blockPos.Y + 0.5f)
	{
		Block = block;
		BlockPos = blockPos;
	}
}
