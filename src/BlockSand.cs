/*
 * Makes a sand terrain block listed in the Terrain creative tab. It is colored from the sand color
 * ID and gets an extra tint in the background layer. Wrenching swaps it for the default state of
 * the block registered as "slope_sand".
 */
using UnityEngine;

public class BlockSand : BlockConnectedGreebles
{
    public const string SAND = "sand";

    public static ClassData<Block> ClassData => new ClassData<Block>(SAND, (name, data) => Block.SetBlockProperties(new BlockSand(name), data));

    public BlockSand(string name) : base(name) {
    }

    protected readonly int SandColorID = ColorIDRegistry.GetColorID("sand");
    protected BlockModelDirt dirtModel;

    public override bool IsInTab(CreativeTab tab, ItemStack itemStack) => tab == CreativeTabs.Terrain;

    public override bool OnWrench(World world, BlockPos blockPos, BlockState blockState, Vector2 hit, EntityBase entity, ItemStack wrench) {

		BlockSlope sand;
        // If the lookup gives null, the wrench leaves the block as it is and returns false.
        // Otherwise the change is applied immediately and sent to multiplayer.
        if ((sand = (BlockSlope) Registry ["slope_sand"]) != null) {
            world.SetBlockState(blockPos, sand.DefaultState, SetMode.Immediate | SetMode.SendMultiplayer);
	        return true;
		}
		return false;
    }

    public override BlockProperties CreateProperties() => new Properties(this);
    public new Properties Props => (Properties) BlockProperties;

    public override BlockModel CreateModel() => new BlockModelPatternBig(Name, Props);

    public override int GetDrawOrder(World world, BlockPos blockPos, int renderLayer, uint blockProperties) {
        return SimpleDrawOrder(blockPos, renderLayer, SimpleDrawOrders.Simple);
    }

    public override void GetColor(World world, BlockPos blockPos, ColorCollector collector, int renderLayer, uint blockProperties) {
        // The sand color is set first, then background blocks have the background hue multiplied
        // on top.
        world.GetColor(blockPos, SandColorID, collector, ColorCollector.SetOp);
        if (blockPos.Layer == BlockLayer.BG)
        {
            world.GetColor(blockPos, BGHueColorID, collector, ColorCollector.MulOp);
        }
    }

    public override int GetParticleCount(World world, BlockPos blockPos, BlockState blockState, float energy) {
        // The count falls with hardness and rises with energy, and is truncated: hardness 2 and
        // energy 0.5 give 10 / 2 × 0.5 = 2.5, so 2.
        return (int) ((10f / GetHardness(world, blockPos, blockState)) * energy);
    }

    public class Properties : BlockConnectedGreebles.Properties {
        public Properties(Block block) : base(block) {

        }
    }
}
