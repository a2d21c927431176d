/*
 * An ore block that also emits light through a block entity. It combines BlockOre placement and
 * stone delegation with the light setup of BlockLight, without beam effects. Color (by string,
 * integer or temperature) and maximum luminance come from its data. SetupClientBlockEntity gives
 * each BlockEntityLight a LocalLightBlock with these values and no Effect assigned. Lifecycle
 * events go to an EntityContainer after the ore's own handling.
 */
using UnityEngine;

public class BlockOreLight : BlockOre, IBlockEntityProvider
{
	public const string ORELIGHT = "orelight";

	public const string COLOR = "color";

	public const string ICOLOR = "icolor";

	public const string K = "k";

	public const string LUM = "lum";

	public static ClassData<Block> ClassData
	{
		get
		{
			return new ClassData<Block>(ORELIGHT, (string name, NBTCompound data) => SetBlockProperties(new BlockOreLight(name), data));
		}
	}

	protected override NBTReader CreatePropertyReader()
	{
		return base.CreatePropertyReader()
			.Add<string>(COLOR, v => color = ColorHelper.Conv(v))
			.Add<int>(ICOLOR, v => color = ColorHelper.Conv(v))
			.Add<short>(K, v => color = LightColor.TempK(v))
			.Add<float>(LUM, v => maxLum = v);
	}
	/// <summary>
	/// Red and luminance 8 apply when the data has no color or "lum" entry.
	/// </summary>
	protected Color color = Color.red;

	protected float maxLum = 8f;

	private EntityContainer EntityContainer;

	public BlockOreLight(string name)
		: base(name)
	{
		// One container per block object serves every position where this ore is placed.
		EntityContainer = new EntityContainer(this);
	}
	public override void OnPlaced(World world, Chunk chunk, BlockPos blockPos, BlockState blockState, SetMode modeflags)
	{
		base.OnPlaced(world, chunk, blockPos, blockState, modeflags);
		EntityContainer.OnPlaced(world, chunk, blockPos, blockState, modeflags);
	}

	public override void OnLoaded(World world, Chunk chunk, BlockPos blockPos, BlockState blockState)
	{
		base.OnLoaded(world, chunk, blockPos, blockState);
		EntityContainer.OnLoaded(world, chunk, blockPos, blockState);
	}

	public override void OnPreRemove(World world, Chunk chunk, BlockPos blockPos, BlockState oldState, BlockState newState)
	{
		base.OnPreRemove(world, chunk, blockPos, oldState, newState);
		EntityContainer.OnPreRemove(world, chunk, blockPos, oldState, newState);
	}

	public virtual BlockEntity CreateBlockEntity(World world, BlockPos blockPos)
	{
		// Builds the same "light" entity type that BlockLight uses.
		return (BlockEntity)Entities.Build(world, "light", blockPos);
	}

	public void SetupClientBlockEntity(World world, BlockEntity blockEntity)
	{
		if (blockEntity is BlockEntityLight be)
        {
			// Effect is not assigned here, so it keeps whatever default LocalLightBlock gives it.
			be.Light = new LocalLightBlock(this, be.BlockPos)
			{
				Color = color,
				MaxLum = maxLum
			};
        }
	}

	public override BlockLightBehavior GetLightBehaviour(BlockState blockState)
    {
		return passLightBehaviour;
    }

	public override bool GetLightPassivity(BlockState blockState)
	{
		// Not light-passive, unlike BlockLight.
		return false;
	}
}
