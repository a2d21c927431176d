/*
 * Defines a dirt block that may carry grass. A grass flag is stored in the block's metadata.
 * Per-request extended metadata adds the connection and greeble masks and then left and right
 * grass-edge flags taken from the neighbours. Colouring chooses the dirt or grass colour by
 * mapping the render layer through the grass state, and the wrench swaps the block for a
 * registered dirt slope.
 */
using UnityEngine;

public class BlockDirt : BlockConnectedGreebles
{
    public const string DIRT = "dirt";
    public const string GRASS = "grass";

    public static ClassData<Block> ClassData => new(DIRT, (name, data) =>
    {
        return SetBlockProperties(new BlockDirt(name), data);
    });

    protected readonly int DirtColorID = ColorIDRegistry.GetColorID(DIRT);
    protected readonly int GrassColorID = ColorIDRegistry.GetColorID(GRASS);

    protected BlockModelDirt dirtModel;
    public BlockDirt(string name) : base(name)
    {
    }

    public override bool IsInTab(CreativeTab tab, ItemStack itemStack) => tab == CreativeTabs.Terrain;

    public override bool OnWrench(World world, BlockPos blockPos, BlockState blockState, Vector2 hit, EntityBase entity, ItemStack wrench)
    {
        // The block is replaced only if a block registered as slope_dirt exists and is a
        // BlockSlope. Otherwise the wrench does nothing and returns false.
        if (Registry["slope_dirt"] is BlockSlope blockSlope)
        {
            world.SetBlockState(blockPos, blockSlope.DefaultState, SetMode.Immediate | SetMode.SendMultiplayer);
            return true;
        }
        return false;
    }

    public override BlockProperties CreateProperties() => new Properties(this);
    public Properties Props => (Properties)BlockProperties;

    public override uint GetExtMetadata(World world, BlockPos blockPos, BlockState blockState) => BuildGrassBits(world, blockPos, blockState, base.GetExtMetadata(world, blockPos, blockState));

    protected uint BuildGrassBits(World world, BlockPos blockPos, BlockState blockState, uint blockProperties)
    {
        // Reads the conn mask written by the base class, so it depends on BuildConnectionBits
        // having already run on the same value.
        byte conn = Props.Conn(blockProperties);
        if (Props.Grass(blockProperties))
        {
            BlockPos up = blockPos.Up(1);
            BlockState upState = world.GetBlockState(up);
            // Grass edges are worked out only when the space above is empty. A covered block has
            // its grass flag cleared in the returned value only, and the stored state is left
            // untouched.
            if (world.IsEmptyBlock(up))
            {
                // Bit 2 is Surround index 6 (128 >> 6) and bit 8 is index 4. The code pairs them
                // with the right and left neighbours, and sets each side's flag when that
                // connected neighbour is this block type with grass.
                if ((conn & 2) != 0)
                {
                    Props.GrassRight(ref blockProperties, HasGrass(world.GetBlockState(blockPos.Right(1))));
                }
                if ((conn & 8) != 0)
                {
                    Props.GrassLeft(ref blockProperties, HasGrass(world.GetBlockState(blockPos.Left(1))));
                }
            }
            else
            {
                Props.Grass(ref blockProperties, false);
            }
        }
        return blockProperties;
    }

    /// <summary>
    /// Reads the neighbour's grass flag with this block's property layout, guarded by the
    /// same-block check.
    /// </summary>
    public bool HasGrass(BlockState blockState) => blockState.Block == this && ((Properties)BlockProperties).Grass(blockState.Metadata);

    public override BlockModel CreateModel() => new BlockModelDirt(DIRT, Props);

    protected ModelLayer GetModelLayer(World world, int renderLayer, bool hasGrass)
    {
        // Without grass, layers at or above GRASS shift down by one, so layer 1 maps to DIRT,
        // while with grass layer 1 maps to GRASS. Any value outside the enum, such as 2 with
        // grass, falls to DIRT.
        if (renderLayer >= (int)ModelLayer.GRASS && !hasGrass)
        {
            --renderLayer;
        }
        switch ((ModelLayer)renderLayer)
        {
            case ModelLayer.DIRT:
                return ModelLayer.DIRT;
            case ModelLayer.GRASS:
                return ModelLayer.GRASS;
            default:
                return ModelLayer.DIRT;
        }
    }

    public override int GetDrawOrder(World world, BlockPos blockPos, int renderLayer, uint blockProperties) => SimpleDrawOrder(blockPos, renderLayer, SimpleDrawOrders.Simple);

    public override void GetColor(World world, BlockPos blockPos, ColorCollector collector, int renderLayer, uint blockProperties)
    {
        switch (GetModelLayer(world, renderLayer, Props.Grass(blockProperties)))
        {
            case ModelLayer.DIRT:
                GetDirtColor(world, blockPos, collector, renderLayer, blockProperties);
                break;
            case ModelLayer.GRASS:
                GetGrassColor(world, blockPos, collector, renderLayer, blockProperties);
                break;
        }
    }

    /// <summary>
    /// Four one-vertex collectors are created on first use and then reused on every later call by
    /// this block instance.
    /// </summary>
    private ColorCollector[] xCollector;
    protected void ChunkBlend(World world, BlockPos blockPos, int colorID, ColorCollector collector)
    {
        if (xCollector == null)
        {
            xCollector = new ColorCollector[4];
            for (int i = 0; i < 4; ++i)
            {
                xCollector[i] = new ColorCollector(1, 4, 1);
            }
        }
        // Samples the dirt colour at the block, at the block to its right, and at the two cells
        // above them. The trailing comments name the corners.
        world.GetColor(blockPos.Offset(0, 1), DirtColorID, xCollector[0], ColorCollector.SetOp); // nw
        world.GetColor(blockPos.Offset(1, 1), DirtColorID, xCollector[1], ColorCollector.SetOp); // ne
        world.GetColor(blockPos.Offset(0, 0), DirtColorID, xCollector[2], ColorCollector.SetOp); // sw
        world.GetColor(blockPos.Offset(1, 0), DirtColorID, xCollector[3], ColorCollector.SetOp); // se
        // Vertex j of the target takes the colour sampled into collector j, so the target must
        // have no more than four vertices.
        for (int j = 0; j < collector.vertexCount; ++j)
        {
            for (int k = 0; k < collector.colorCount; ++k)
            {
                collector.colors[j, k, 0] = xCollector[j].colors[0, k, 0];
            }
        }
    }

    protected void GetDirtColor(World world, BlockPos blockPos, ColorCollector collector, int renderLayer, uint blockProperties)
    {
        world.GetColor(blockPos, DirtColorID, collector, ColorCollector.SetOp);
    }
    protected void GetGrassColor(World world, BlockPos blockPos, ColorCollector collector, int renderLayer, uint blockProperties)
    {
        world.GetColor(blockPos, GrassColorID, collector, ColorCollector.SetOp);
    }

    /// <summary>
    /// The count scales inversely with hardness and is truncated: hardness 2 and energy 1 give 10 /
    /// 2 * 1 = 5.
    /// </summary>
    public override int GetParticleCount(World world, BlockPos blockPos, BlockState blockState, float energy) => (int)(10f / GetHardness(world, blockPos, blockState) * energy);

    public class Properties : BlockConnectedGreebles.Properties
    {
        public const string GRASSLEFT = "grassleft";
        public const string GRASSRIGHT = "grassright";

        protected readonly BlockProperty grassProp;
        protected readonly BlockProperty grassLeftProp;
        protected readonly BlockProperty grassRightProp;

        public Properties(Block block) : base(block)
        {
            // Grass is stored in the block's own metadata. The left and right edge flags are
            // extended-only and are recomputed on every request.
            grassProp = PropertySet.Add(GRASS, 2);
            grassLeftProp = PropertySet.AddExt(GRASSLEFT, 1);
            grassRightProp = PropertySet.AddExt(GRASSRIGHT, 1);
        }

        public bool Grass(uint raw) => grassProp.GetBool(raw);
        public void Grass(ref uint raw, bool value) => grassProp.Set(ref raw, value);

        public bool GrassLeft(uint raw) => grassLeftProp.GetBool(raw);
        public void GrassLeft(ref uint raw, bool value) => grassLeftProp.Set(ref raw, value);

        public bool GrassRight(uint raw) => grassRightProp.GetBool(raw);
        public void GrassRight(ref uint raw, bool value) => grassRightProp.Set(ref raw, value);
    }

    protected enum ModelLayer
    {
        DIRT,
        GRASS,
    }
}
