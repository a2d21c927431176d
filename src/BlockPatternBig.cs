/*
 * A connected block drawn with the big-pattern model, which is built from its name and connection
 * properties. A "colorid" entry selects a world color channel that replaces the inherited
 * coloring; without one, coloring falls back to the base class. Wrenching swaps it for the
 * registered block named "slope_" plus its own name, when that entry is a BlockSlope.
 */
using UnityEngine;

public class BlockPatternBig : BlockConnected
{
	public const string BIG = "big";

	public const string COLORID = "colorid";

	/// <summary>
	/// -1 means no "colorid" was read, and GetColor then defers to the base class.
	/// </summary>
	protected int ColorID = -1;

	protected BlockModelPatternBig patternModel;

	public static ClassData<Block> ClassData
	{
		get
		{
			return new ClassData<Block>(BIG, (string name, NBTCompound data) => SetBlockProperties(new BlockPatternBig(name), data));
		}
	}

	protected override NBTReader CreatePropertyReader()
	{
		return base.CreatePropertyReader()
			.Add<string>(COLORID, v => ColorID = ColorIDRegistry.GetColorID(v));
	}

	public BlockPatternBig(string name)
		: base(name)
	{
	}

	public override bool OnWrench(World world, BlockPos blockPos, BlockState blockState, Vector2 hit, EntityBase entity, ItemStack wrench)
	{
		// Example: a block named "brick" looks up "slope_brick"; when there is no such BlockSlope,
		// the wrench reports false.
		if (Registry["slope_" + Name] is BlockSlope blockSlope)
		{
			world.SetBlockState(blockPos, blockSlope.DefaultState, SetMode.Immediate | SetMode.SendMultiplayer);
			return true;
		}
		return false;
	}

	public override BlockProperties CreateProperties()
	{
		return new Properties(this);
	}

	public new Properties Props => (Properties)BlockProperties;

	/// <summary>
	/// It adds no properties; it gives Props a type specific to this block for the model.
	/// </summary>
	public new class Properties : BlockConnected.Properties
	{
		public Properties(Block block) : base(block)
		{
		}
	}

	public override BlockModel CreateModel()
	{
		return new BlockModelPatternBig(Name, Props);
	}

	public override void GetColor(World world, BlockPos blockPos, ColorCollector collector, int renderLayer, uint blockProperties)
	{
		if (ColorID != -1)
		{
			// SetOp replaces the color for every render layer alike.
			world.GetColor(blockPos, ColorID, collector, ColorCollector.SetOp);
		}
		else
		{
			base.GetColor(world, blockPos, collector, renderLayer, blockProperties);
		}
	}
}
