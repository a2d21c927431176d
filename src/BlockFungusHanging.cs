/*
 * Defines a single-cell hanging fungus that picks a random visual variant on placement and keeps
 * it in metadata. The variant count comes from block data, bounds the metadata property and is
 * passed to the model.
 */
using System;
using UnityEngine;

/// <summary>
/// Not really a "multiblock" because individual pieces are not connected.
/// </summary>
public class BlockFungusHanging : Block
{
    public const string FUNGUS_HANGING = "fungus_hanging";

    public const string VARIANTS = "variants";
    public const string VARIANT = "variant";

    public const string GLOW = "glow";

    public static ClassData<Block> ClassData => new(FUNGUS_HANGING, (name, data) =>
    {
        return SetBlockProperties(new BlockFungusHanging(name), data);
    });
    protected bool Glow;
    /// <summary>
    /// A VARIANTS byte from block data replaces the default count of 1.
    /// </summary>
    protected override NBTReader CreatePropertyReader() => base.CreatePropertyReader().Add<byte>(GLOW, (v) => Glow = v != 0).Add<byte>(VARIANTS, v => NumVariations = v);

    public readonly BlockLightBehavior lightBehaviorGlow = new(true, new(161, 235, 46), true);

    public BlockFungusHanging(string name) : base(name)
    {
        FullBlock = false;
    }

    public int NumVariations { get; protected set; } = 1;

    public override void PostSetup()
    {
        base.PostSetup();
    }

    public override int PlaceCooldown => base.PlaceCooldown + 8;

    public override BlockProperties CreateProperties() => new Properties(this);
    public Properties Props => (Properties)BlockProperties;

    public override BlockState GetBlockStateForPlacement(World world, EntityPlayer player, ItemStack stack, BlockPos blockPos, Vector2 hit, ActionMode mode)
    {
        var props = Props;
        uint metadata = DefaultMetadata;
        // Unity's integer Random.Range excludes its upper bound, so with 3 variations this yields
        // 0, 1 or 2, which matches the property range.
        props.Variant(ref metadata, UnityEngine.Random.Range(0, NumVariations));
        return GetBlockState(metadata);
    }

    /// <summary>
    /// Extended metadata is the stored metadata unchanged, with no neighbour data added.
    /// </summary>
    public override uint GetExtMetadata(World world, BlockPos blockPos, BlockState blockState) => blockState.Metadata;

    public override BlockModel CreateModel() => new BlockModelFungusHanging(Name, this, NumVariations, true);
    public override int GetDrawOrder(World world, BlockPos blockPos, int renderLayer, uint blockProperties) => SimpleDrawOrder(blockPos, renderLayer, SimpleDrawOrders.Plant);

    public override BlockLightBehavior GetLightBehaviour(BlockState blockState) => lightBehaviorGlow;

    public class Properties : BlockProperties
    {
        private readonly BlockProperty variantProp;

        public Properties(BlockFungusHanging block) : base(block)
        {
            // The range is fixed from NumVariations when this object is built; with the default
            // count of 1 it is 0 to 0.
            variantProp = PropertySet.Add(VARIANT, 0, block.NumVariations - 1);
        }

        public int Variant(uint raw) => variantProp.Get(raw);
        public void Variant(ref uint raw, int value) => variantProp.Set(ref raw, value);
    }
}
