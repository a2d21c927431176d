/*
 * Defines a multiblock fungus whose light behaviour depends on a glow flag read from block data.
 * Any non-zero glow byte makes it emit a fixed light colour, and otherwise it passes light
 * through. It also waits longer than the base before it can be placed again.
 */
using UnityEngine;

/// <summary>
/// Unlike most, this class extends BlockMultiblock.
/// </summary>
public class BlockFungus : BlockMultiblock
{
    public const string FUNGUS = "fungus";
    public const string GLOW = "glow";

    public static ClassData<Block> ClassData => new(FUNGUS, (name, data) =>
    {
        return SetBlockProperties(new BlockFungus(name), data);
    });

    protected bool Glow;

    protected override NBTReader CreatePropertyReader() => base.CreatePropertyReader().Add<byte>(GLOW, (v) => Glow = v != 0);

    /// <summary>
    /// Shared by every state of this block; only the glow flag decides whether it is used.
    /// </summary>
    public readonly BlockLightBehavior lightBehaviorGlow = new(true, new(161, 235, 46), true);

    public BlockFungus(string name) : base(name)
    {
        FullBlock = false;
    }

    public override int PlaceCooldown => base.PlaceCooldown + 8;

    public override BlockModel CreateModel() => new BlockModelFungus(Name, this, NumVariations, true);
    public override int GetDrawOrder(World world, BlockPos blockPos, int renderLayer, uint blockProperties) => SimpleDrawOrder(blockPos, renderLayer, SimpleDrawOrders.Plant);

    public override BlockLightBehavior GetLightBehaviour(BlockState blockState) => Glow ? lightBehaviorGlow : passLightBehaviour;
}
