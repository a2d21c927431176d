/*
 * A multiblock decoration whose width, height and number of visual variants come from data. Its
 * metadata holds the inherited part index plus a variant index. Placement picks a random variant
 * for part 0. The base class then fills the remaining parts from that state through
 * GetMultiBlockState, which changes only the part, so every part starts with the same variant.
 * Wrenching any part advances the variant stored at the root position.
 */
using UnityEngine;

public class BlockMultiblock : BlockMultiblockBase
{
	public const string MULTIBLOCK = "multiblock";

	public const string W = "w";
	public const string H = "h";

	public const string VARIANTS = "variants";

	public const string VARIANT = "variant";

	/// <summary>
	/// The default of 1 gives a variant range of 0..0.
	/// </summary>
	public int NumVariations { get; protected set; } = 1;

	public static ClassData<Block> ClassData
	{
		get
		{
			return new ClassData<Block>(MULTIBLOCK, (string name, NBTCompound data) => SetBlockProperties(new BlockMultiblock(name), data));
		}
	}

	protected override NBTReader CreatePropertyReader()
	{
		// Properties reads Width, Height and NumVariations in its constructor to size its ranges,
		// so these values only affect metadata if they are set before CreateProperties runs.
		return base.CreatePropertyReader()
			.Add<int>(W, v => Width = v)
			.Add<int>(H, v => Height = v)
			.Add<int>(VARIANTS, v => NumVariations = v);
	}

	public BlockMultiblock(string name)
		: base(name)
	{
	}

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack)
	{
		return base.IsInTab(tab, itemStack);
	}

	public override BlockProperties CreateProperties()
	{
		return new Properties(this);
	}

	public new Properties Props => (Properties)BlockProperties;

	public class Properties : BlockMultiblockBase.Properties
	{
		private readonly BlockProperty variantProp;

		public Properties(BlockMultiblock block) : base(block)
		{
			// Example: "variants" = 3 gives a variant range of 0..2.
			variantProp = PropertySet.Add(VARIANT, 0, block.NumVariations - 1);
		}

		public int Variant(uint raw)
		{
			return variantProp.Get(raw);
		}
		public void Variant(ref uint raw, int value)
		{
			variantProp.Set(ref raw, value);
		}
	}

	public override BlockState GetMultiBlockState(BlockState blockState, int part)
	{
		uint raw = blockState.Metadata;
		// Only the part is replaced; the variant and any other bits are kept from the given state.
		Props.Part(ref raw, part);
		return GetBlockState(raw);
	}

	public override BlockState GetBlockStateForPlacement(World world, EntityPlayer player, ItemStack stack, BlockPos blockPos, Vector2 hit, ActionMode mode)
	{
		uint raw = this.DefaultMetadata;
		// Unity's integer Random.Range excludes the upper bound, so this yields
		// 0..NumVariations-1.
		Props.Variant(ref raw, Random.Range(0, NumVariations));
		Props.Part(ref raw, 0);
		return GetBlockState(raw);
	}

	public override bool OnWrench(World world, BlockPos blockPos, BlockState blockState, Vector2 hit, EntityBase entity, ItemStack wrench)
	{
		int part = Props.Part((uint)blockState.Metadata);
		// The variant is read from and written to the root, wherever on the structure the wrench
		// hit.
		BlockPos blockPos2 = GetRootBlockPos(blockPos, part);
		uint raw = world.GetBlockState(blockPos2).Metadata;
		// Example: with 3 variants, current variant 2 becomes (2 + 1) % 3 = 0.
		int value = (Props.Variant(raw)+1) % NumVariations;

		Props.Variant(ref raw, value);
		BlockState state = GetBlockState(raw);
		// Only the root position is written here.
		world.SetBlockState(blockPos2, state, SetMode.Immediate | SetMode.SendMultiplayer);
		return true;
	}

	public override BlockModel CreateModel()
	{
		return new BlockModelMultiblock(Name, this, NumVariations);
	}

	public override int GetDrawOrder(World world, BlockPos blockPos, int renderLayer, uint blockProperties)
	{
		return SimpleDrawOrder(blockPos, renderLayer, SimpleDrawOrders.Plant);
	}
}
