/*
 * Makes a slope block whose shape comes from its connections. Each time extended metadata is read,
 * the connection bits are turned into shape bits. Those bits pick an empty shape, one of four ramp
 * triangles, or a full box. The slope stands in for a base block named by "base" in its data, dirt
 * by default. It reverts to that base when wrenched or when a neighbor change leaves it with no
 * shape. Color and particles also come from the base block.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BlockSlope : BlockConnected
{
    public const string SLOPE = "slope";
    public const string SHAPE = "shape";
    public const string BASE = "base";

    public static ClassData<Block> ClassData => new ClassData<Block>(SLOPE, (name, data) => Block.SetBlockProperties(new BlockSlope(name), data));
    protected override NBTReader CreatePropertyReader() {
        return base.CreatePropertyReader().Add(BASE, (string v) => BaseName = v);
    }

    protected string BaseName { get; set; } = "dirt";

	public static readonly byte [] connMasks = { 
        11,
        22,
        104,
        208
    };

    public BlockSlope(string name) : base(name) {
    }
    protected BlockState ConnectionBase { get; set; }

    public override void PostSetup() {
        // This lookup needs the registry to be filled, so it runs here and not at construction.
        // The default state found here is what the wrench and the reversion write back.
        ConnectionBase = Registry[BaseName].DefaultState;      
    }
    /// <summary>
    /// Left empty, so slopes offer no item variants.
    /// </summary>
    public override void GetSubBlocks(List<ItemStack> list) {
    }

    protected BlockShape [] rampShapes = {
        new BlockShapePolygon(new Vector2[] { new Vector2(0, 0), new Vector2(1, 1), new Vector2(1, 0) }),
        new BlockShapePolygon(new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 0) }),
        new BlockShapePolygon(new Vector2[] { new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) }),
        new BlockShapePolygon(new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1) })
    };

    public override BlockShape GetBlockShape(World world, BlockPos pos, BlockState blockState) {
        uint extProps = GetExtMetadata(world, pos, blockState);
        byte shapeBits = Props.Shape(extProps);
        // No bits gives Empty. Exactly one bit i, the case where XOR with 1 << i is zero, gives
        // rampShapes[i], so 4 gives rampShapes[2]. Two or more bits, such as 5, give the full box.
        if (shapeBits == 0) {
            return BlockShapes.Empty;
        }
        for (int i = 0; i < 4; i ++ ) {
            if ((shapeBits ^ (1 << i)) == 0) {
                return rampShapes[i];
            }
        }
        return BlockShapes.FullBox;
    }

    public override BlockProperties CreateProperties() => new Properties(this);
    public new Properties Props => (Properties) BlockProperties;

    public override uint GetExtMetadata(World world, BlockPos blockPos, BlockState blockState) {
        uint props = base.GetExtMetadata(world, blockPos, blockState);
        // Shape bits are recomputed from the current connection bits on every call and replace
        // whatever was stored.
        Props.Shape(ref props, BuildShapeBits(Props.Conn(props)));
        return props;
    }

    protected byte BuildShapeBits(byte connBits) {
        byte shapeBits = 0;
        for (int i = 0; i < 4; i ++ ) {
            // Bit i is set only when every bit of connMasks[i] is present in the connection bits;
            // extra connection bits do not block a match.
            if ( (connMasks[i] & connBits) == connMasks[i]) {
                shapeBits |= (byte) (1 << i);
            }
        }
        return shapeBits;
    }

    public override BlockState GetConnectionBase(BlockState blockState) => ConnectionBase;

    public override bool OnWrench(World world, BlockPos blockPos, BlockState blockState, Vector2 hit, EntityBase entity, ItemStack wrench) {
        world.SetBlockState(blockPos, ConnectionBase, SetMode.Immediate | SetMode.SendMultiplayer);
        return true;
    }

    public override void OnNeighborChanged(World world, BlockPos blockPos, BlockState state, Surround.Enum dir) {
        // For foreground blocks, the chunk's cached shape is refreshed before the emptiness check.
        if (blockPos.Layer == BlockLayer.FG) {
            world.GetChunkFromBlockPos(blockPos).CacheBlockShape(blockPos);
        }
        if(world.GetBlockShape(blockPos) == BlockShapes.Empty ) {
            // The reversion is sent to multiplayer without the Immediate mode the wrench uses, and
            // the base neighbor handler still runs afterward.
            world.SetBlockState(blockPos, GetConnectionBase(state),SetMode.SendMultiplayer);
        }

        base.OnNeighborChanged(world, blockPos, state, dir);
    }

    public override BlockModel CreateModel() => new BlockModelSlope(Name, this);

    public override int GetDrawOrder(World world, BlockPos blockPos, int renderLayer, uint blockProperties) {
        return SimpleDrawOrder(blockPos, renderLayer, SimpleDrawOrders.Simple);
    }

    public override void GetColor(World world, BlockPos blockPos, ColorCollector collector, int renderLayer, uint blockProperties) {
        ConnectionBase.Block.GetColor(world, blockPos, collector, renderLayer, blockProperties);
    }

    public override int GetParticleCount(World world, BlockPos blockPos, BlockState blockState, float energy) {
        return ConnectionBase.Block.GetParticleCount(world, blockPos, blockState, energy);
    }

    public class Properties : BlockConnected.Properties
    {
        private readonly BlockProperty shapeProp;

        public Properties(BlockSlope block) : base(block) {
            // Adds one extended bit per SlopeTile value, so with n values the shape ranges from 0
            // to 2^n - 1.
            shapeProp = PropertySet.AddExt(SHAPE, System.Enum.GetValues(typeof(SlopeTile)).Length);
        }

        public byte Shape(uint raw) => (byte) shapeProp.Get(raw);
        public void Shape(ref uint raw, byte shapeBits) => shapeProp.Set(ref raw, (int) shapeBits);
    }
}
