/*
 * Casts a 2D physics ray and returns the raw hit together with the block that was struck and its
 * state, or the origin position and air when nothing was hit.
 */
using UnityEngine;

public struct BlockRayCast
{
	public RaycastHit2D Result { get; private set; }
	public BlockPos BlockPos { get; private set; }
	public BlockState BlockState { get; private set; }

	/// <summary>
	/// Finds hit block from collider in transparent to block view
	/// </summary>
	public static BlockRayCast RayCast(World world, Vector2 origin, Vector2 direction, float distance, int layermask)
	{
		var res = Physics2D.Raycast(origin, direction, distance, layermask);

		BlockPos blockPos = BlockPos.ORIGIN;
		BlockState blockState = Blocks.AIR;
		if (res.collider != null)
		{
			Vector2 normal = -res.normal;

			// Steps 1/16 of a block past the hit point against the surface normal, so the sampled
			// position falls inside the struck block rather than on its boundary.
			blockPos = new BlockPos(res.point + (normal * 0.0625f));
			blockState = world.GetBlockState(blockPos);
		}

		return new BlockRayCast()
		{
			Result = res,
			BlockPos = blockPos,
			BlockState = blockState
		};
	}
}
