/*
 * A plant form of BlockMultiblock that adds an optional "snow" property to the metadata. Placement
 * picks a random variant and a random snowy flag for the root part. The model is built knowing
 * both the variant count and whether snow variants exist. Its placement cooldown is 8 more than
 * the inherited one.
 */
using System;
using UnityEngine;

public class BlockPlant : BlockMultiblock
{
	public const string PLANT = "plant";

	public const string SNOW = "snow";

	public bool HasSnowVariations { get; protected set; } = true;

	public static ClassData<Block> ClassData
	{
		get
		{
			return new ClassData<Block>(PLANT, (string name, NBTCompound data) => SetBlockProperties(new BlockPlant(name), data));
		}
	}

	protected override NBTReader CreatePropertyReader()
	{
		return base.CreatePropertyReader()
			.Add<byte>(SNOW, v => HasSnowVariations = v != 0);
	}

	public BlockPlant(string name)
		: base(name)
	{
		FullBlock = false;
	}

	public override int PlaceCooldown {
		// Example: an inherited cooldown of 4 becomes 12.
		get => base.PlaceCooldown + 8;
	}

	public override BlockProperties CreateProperties()
	{
		return new Properties(this);
	}

	public new Properties Props => (Properties)BlockProperties;

	public new class Properties : BlockMultiblock.Properties
	{
		private readonly BlockProperty snowProp;

		public Properties(BlockPlant block) : base(block)
		{
			// The property depends on HasSnowVariations, so "snow" has to be read before
			// Properties is constructed.
			snowProp = PropertySet.Add(SNOW, block.HasSnowVariations ? 1: 0);
		}

		public bool Snowy(uint raw)
		{
			return snowProp.GetBool(raw);
		}
		public void Snowy(ref uint raw, bool value)
		{
			snowProp.Set(ref raw, value);
		}
	}

	public override BlockState GetBlockStateForPlacement(World world, EntityPlayer player, ItemStack stack, BlockPos blockPos, Vector2 hit, ActionMode mode)
	{
		uint raw = DefaultMetadata;
		// The fully qualified UnityEngine.Random is needed because the file also imports System,
		// which has its own Random.
		Props.Variant(ref raw, UnityEngine.Random.Range(0, NumVariations));
		Props.Part(ref raw, 0);
		// Range(0, 2) yields 0 or 1, so about half of placements start snowy.
		Props.Snowy(ref raw, UnityEngine.Random.Range(0, 2) != 0);
		return GetBlockState(raw);
	}

	public override BlockModel CreateModel()
	{
		return new BlockModelPlant(Name, this, NumVariations, HasSnowVariations);
	}

	public override int GetDrawOrder(World world, BlockPos blockPos, int renderLayer, uint blockProperties)
	{
		return SimpleDrawOrder(blockPos, renderLayer, SimpleDrawOrders.Plant);
	}
}
