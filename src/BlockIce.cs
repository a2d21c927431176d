/*
 * Ice terrain block on the connected-greebles base, drawn with the big-pattern model. It takes its
 * tint from the world's "ice" color channel. It reports one fixed light behavior with a pale
 * blue-white color. A wrench replaces it with the registered "slope_ice" block when that entry is
 * a BlockSlope. Its particle count grows with energy and shrinks with hardness.
 */
using UnityEngine;

public class BlockIce : BlockConnectedGreebles
{
	public const string ICE = "ice";

	public static ClassData<Block> ClassData
	{
		get
		{
			return new ClassData<Block>(ICE, (string name, NBTCompound data) => SetBlockProperties(new BlockIce(name), data));
		}
	}

	/// <summary>
	/// The color ID is resolved once per block object from the registry name "ice".
	/// </summary>
	protected readonly int IceColorID = ColorIDRegistry.GetColorID("ice");

	/// <summary>
	/// One shared behavior is used for every state of the block, colored (230, 248, 250).
	/// </summary>
	private BlockLightBehavior blockLightBehavior = new BlockLightBehavior(true, new Color24(230, 248, 250), false);

	public BlockIce(string name)
		: base(name)
	{
	}

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack)
	{
		return tab == CreativeTabs.Terrain;
	}

	public override bool OnWrench(World world, BlockPos blockPos, BlockState blockState, Vector2 hit, EntityBase entity, ItemStack wrench)
	{
		// If the entry is missing or is not a BlockSlope, the pattern fails, the block stays as it
		// is, and the wrench reports false.
		if (Registry["slope_ice"] is BlockSlope blockSlope)
		{
			world.SetBlockState(blockPos, blockSlope.DefaultState, SetMode.Immediate | SetMode.SendMultiplayer);
			return true;
		}
		return false;
	}
	public new Properties Props => (Properties)BlockProperties;

	public override BlockModel CreateModel()
	{
		return new BlockModelPatternBig(ICE, Props);
	}

	public override int GetDrawOrder(World world, BlockPos blockPos, int renderLayer, uint blockProperties)
	{
		return SimpleDrawOrder(blockPos, renderLayer, SimpleDrawOrders.Simple);
	}

	public override void GetColor(World world, BlockPos blockPos, ColorCollector collector, int renderLayer, uint blockProperties)
	{
		GetIceColor(world, blockPos, collector, renderLayer, blockProperties);
	}

	protected void GetIceColor(World world, BlockPos blockPos, ColorCollector collector, int renderLayer, uint blockProperties)
	{
		// SetOp overwrites the collector; renderLayer and blockProperties are ignored, so every
		// layer gets the same ice tint.
		world.GetColor(blockPos, IceColorID, collector, ColorCollector.SetOp, 0);
	}

	public override int GetParticleCount(World world, BlockPos blockPos, BlockState blockState, float energy)
	{
		// Example: hardness 2 and energy 0.5 give 10 / 2 * 0.5 = 2.5, truncated to 2.
		return (int)(10f / GetHardness(world, blockPos, blockState) * energy);
	}

	public override BlockLightBehavior GetLightBehaviour(BlockState blockState)
    {
		return blockLightBehavior;
    }
}
