/*
 * A piling block with an empty block shape whose appearance is computed from its neighbours rather
 * than stored. GetExtMetadata takes the base value and overlays two extended properties. One is a
 * connection code with a bit for each facing whose neighbour is also this block. The other is a
 * flag telling whether a full block lies directly below. The model is given Props so it can read
 * both from the extended metadata.
 */
using UnityEngine;

public class BlockPiling : Block
{
	public const string PILING = "piling";

	public const string CONN = "conn";

	public const string SOLIDBELOW = "solidbelow";

	protected BlockModelPiling pilingModel;

	public static ClassData<Block> ClassData
	{
		get
		{
			return new ClassData<Block>(PILING, (string name, NBTCompound data) => SetBlockProperties(new BlockPiling(name), data));
		}
	}

	public BlockPiling(string name) : base(name)
	{
	}

	public override BlockModel CreateModel()
    {
		return new BlockModelPiling(Name, Props);
	}

	public override BlockProperties CreateProperties()
	{
		return new Properties(this);
	}

	public new Properties Props => (Properties)BlockProperties;

	public class Properties : BlockProperties
    {
		private readonly BlockProperty connProp;
		private readonly BlockProperty solidBelowProp;

		public Properties(Block block) : base(block)
		{
			connProp = PropertySet.AddExt(CONN, 4);
			solidBelowProp = PropertySet.AddExt(SOLIDBELOW, 1);
		}

		public byte Conn(uint raw)
		{
			return (byte)connProp.Get(raw);
		}
		public void Conn(ref uint raw, byte value)
		{
			connProp.Set(ref raw, value);
		}

		public bool SolidBelow(uint raw)
        {
			return solidBelowProp.GetBool(raw);
        }
		public void SolidBelow(ref uint raw, bool value)
        {
			solidBelowProp.Set(ref raw, value);
        }
	}

	public override uint GetExtMetadata(World world, BlockPos blockPos, BlockState blockState)
	{
		// The base extended metadata is computed first, and the connection properties are written
		// over it.
		return BuildConnectionProperties(world, blockPos, base.GetExtMetadata(world, blockPos, blockState));
	}

	protected uint BuildConnectionProperties(World world, BlockPos blockPos, uint blockProperties)
	{
		var isSolidBelow = false;
		byte connCode = 0;
		foreach (Facing.Enum facing in Facing.Values)
		{
			BlockPos posFacing = blockPos.Offset(facing);
			if (world.GetBlockState(posFacing).Block == this)
			{
				// Each facing's numeric value picks its bit; example: a matching neighbour on
				// facing value 2 sets 1 << 2 = 4.
				connCode |= (byte) (1 <<(int)facing);
			}
            // Only the DOWN neighbour counts, and it can be any full block, not only another
            // piling.
            isSolidBelow |= (facing == Facing.Enum.DOWN) && world.IsFullBlock(posFacing);
		}

		// Props performs a cast, so it is read once and reused for both writes.
		var propPile = Props;
		propPile.Conn(ref blockProperties, connCode);
		propPile.SolidBelow(ref blockProperties, isSolidBelow);
		return blockProperties;
	}

	public override int GetDrawOrder(World world, BlockPos blockPos, int renderLayer, uint blockProperties)
	{
		// Uses the same plant draw order as the multiblock plants.
		return SimpleDrawOrder(blockPos, renderLayer, SimpleDrawOrders.Plant);
	}

	public override BlockShape GetBlockShape(World world, BlockPos pos, BlockState blockState)
    {
		// Every state reports an empty shape, whatever its connections.
		return BlockShapes.Empty;
    }
}
