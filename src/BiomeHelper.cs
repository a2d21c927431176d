using System.Collections.Generic;

public static class BiomeHelper
{
	/// <summary>
	/// Adds the floor speleothems, salt or stone, with the weight scaled by weight.
	/// </summary>
	public static void AddSpeleothemsGround (List<BlockStateRoll> list, bool salt, float weight)
	{
		list.Add (new BlockStateRoll (Block.Registry [salt ? "stalagmite_salt" : "stalagmite"].DefaultState, 20f * weight));
	}

	public static void AddSpeleothemsCeil (List<BlockStateRoll> list, bool salt, float weight)
	{
		list.Add (new BlockStateRoll (Block.Registry [salt ? "stalactite_salt" : "stalactite"].DefaultState, 20f * weight));
	}

	/// <summary>
	/// For an open cell: solid ground below rolls a floor block, else a solid cell above rolls a
	/// ceiling block, else the cell stays air. Only the front layer is written.
	/// </summary>
	public static void SpawnRooted (Chunk c, double rand, List<BlockStateRoll> floor, List<BlockStateRoll> ceil, SimpleMatrix mat)
	{
		BlockState state = Blocks.AIR;
		if (mat.cBelow <= 0.5) {
			state = floor [RollMath.Roll (floor, rand)].blockState;
		} else if (mat.cAbove <= 0.5) {
			state = ceil [RollMath.Roll (ceil, rand)].blockState;
		}
		c.SetBlockState (mat.fg, state, SetMode.Safe);
	}
}
