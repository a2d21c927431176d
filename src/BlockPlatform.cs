/*
 * Makes a foreground-only block that is either a flat slab or a stairs ramp, and stores shape,
 * direction, railing and rail layer in its metadata through the nested Properties. Collision
 * shapes are built once per block into a 16-entry table. Items carry a "stairs" NBT flag.
 * Placement reads that flag to set the shape and, for stairs, a direction taken from the player's
 * side, and pick-block writes it back from the placed state. Wrenching rewrites the metadata to
 * toggle railing or, for a crouching player, the rail layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockPlatform : Block
{
    public const string PLATFORM = "platform";

    /// <summary>
    /// Registers the "platform" type with the block factory; the builder creates a BlockPlatform
    /// under the given name and lets Block.SetBlockProperties apply the data compound.
    /// </summary>
    public static ClassData<Block> ClassData => new ClassData<Block>(PLATFORM, (name, data) => Block.SetBlockProperties(new BlockPlatform(name), data));

    public const string SHAPE  = "shape";
    public const string DIR = "dir";
    public const string RAILING = "railing";
    public const string RAILLAYER = "raillayer";
    const string STAIRS = "stairs";

    public enum Shape { Platform, Stairs }
    public enum RailLayer { Near, Far }

    private readonly BlockShape [] blockShapes;

    public BlockPlatform(string name) : base(name) {
        blockShapes = SetupBlockShapes();
    }

    private BlockShape[] SetupBlockShapes() {
        // The box is given as center (0.5, 0.9375) and size (1, 0.125), so it covers the top
        // eighth of the cell, y from 0.875 to 1. Each stairs polygon is a band 0.1875 thick
        // crossing the cell diagonally, and the flipped one is its mirror image.
        Vector2[] platform = {
            new Vector2(0.5f, 0.9375f),
            new Vector2(1f, 0.125f)
        }, stairs = {
            new Vector2(0f, -0.1875f),     // Regular stairs, direction lower left.
            new Vector2(0f, 0f),
            new Vector2(1f, 1f),
            new Vector2(1f, 0.8125f)
        }, stairsFlipped = {
            new Vector2(0f, 0.8125f),      // Flipped stairs, direction lower right.
            new Vector2(0f, 1f),
            new Vector2(1f, 0f),
            new Vector2(1f, -0.1875f)
        };
        BlockShape platformRail   = new BlockShapeBox(platform[0], platform[1], true),
                   platformNoRail = new BlockShapeBox(platform[0], platform[1], false),
                   stairsRail     = new BlockShapePolygon(stairs, true),
                   stairsNoRail   = new BlockShapePolygon(stairs, false),
                   stairsFlRail   = new BlockShapePolygon(stairsFlipped, true),
                   stairsFlNoRail = new BlockShapePolygon(stairsFlipped, false);
        // The index is the metadata's low four bits. Shape is added first as a one-bit real
        // property, so it sits in bit 0 and odd indices hold stairs; among those, 3, 7, 11 and 15
        // use the flipped polygon. Indices 4 to 7 use the shapes built without the platform flag,
        // and 8 to 15 repeat 0 to 3.
        return new BlockShape[] {
            platformRail,
            stairsRail  ,
            platformRail,
            stairsFlRail,
            platformNoRail,
            stairsNoRail,
            platformNoRail,
            stairsFlNoRail,

            platformRail,
            stairsRail  ,
            platformRail,
            stairsFlRail,
            platformRail,
            stairsRail  ,
            platformRail,
            stairsFlRail,
        };
    }

    public override BlockShape GetBlockShape(World world, BlockPos pos, BlockState blockState) {
        // Masking with 0xF keeps the index inside the 16-entry table whatever the higher metadata
        // bits hold.
        return blockShapes[blockState.Metadata & 0xF];
    }

    public override bool CanBePlacedInBlockLayer(World world, BlockLayer layer) {
        return layer == BlockLayer.FG;
    }

    public override string GetIcon(ItemStack itemStack) {
        // An item without NBT data, or with any stairs value other than 1, counts as a plain
        // platform.
        bool stairs = itemStack.HasNBTData() && itemStack.NBTData.Int(STAIRS) == 1;
        return base.GetIcon(itemStack) + (stairs ? "_stairs" : "");
    }

    public override string GetToolTip(ItemStack itemStack) {
        bool stairs = itemStack.HasNBTData() && itemStack.NBTData.Int(STAIRS) == 1;
        return base.GetToolTip(itemStack) + (stairs ? " Stairs" : "");
    }

    public override void GetSubBlocks(List <ItemStack> list) {
        var itemBlock = GetItemBlock();
        var b1 = new ItemStack(itemBlock, 1);
        // The two listed variants differ only in the stairs flag: 0 for the platform item, 1 for
        // stairs.
        b1.NBTData.Int(STAIRS, 0);
        list.Add(b1);
        var b2 = new ItemStack(itemBlock, 1);
        b2.NBTData.Int(STAIRS, 1);
        list.Add(b2);
    }

    public override BlockProperties CreateProperties() => new Properties(this);
    public new Properties Props => (Properties) BlockProperties;

    public override uint GetExtMetadata(World world, BlockPos blockPos, BlockState blockState) {
        return base.GetExtMetadata(world, blockPos, blockState);
    }

    public override ItemStack GetPickBlock(World world, BlockPos blockPos, BlockState blockState) {
        var itemStack = new ItemStack(GetItemBlock());
        itemStack.NBTData.Int(STAIRS, Props.Shape((uint) blockState.Metadata) == Shape.Stairs ? 1 : 0);
        return itemStack;
    }

    public override bool OnWrench(World world, BlockPos blockPos, BlockState blockState, Vector2 hit, EntityBase entity, ItemStack wrench) {
        uint rawProps = GetExtMetadata(world, blockPos, blockState);

        Shape shape = Props.Shape(rawProps);
        Dir dir = Props.Dir(rawProps);
        bool railing = Props.Railing(rawProps);  // Is either on or off.
        RailLayer layer = Props.RailLayer(rawProps);  // Is either near or far.

        // Non-sneaking toggles railing.
        // Sneaking alters layer.
        EntityPlayer player = entity as EntityPlayer;
        // Only a player in its crouch state switches the rail layer. A standing player or any
        // other entity, including a null one, toggles railing instead.
        if (player != null && player.CurrentState == player.StateComponent.CrouchState) {
			layer = ( layer == RailLayer.Near ) ? RailLayer.Far: RailLayer.Near;
		}
		else
		{
			railing = !railing;
		}

        // Reassemble raw properties.
        Props.Shape(ref rawProps, shape);
        Props.Dir(ref rawProps, dir);
        Props.Railing(ref rawProps, railing);
        Props.RailLayer(ref rawProps, layer);

        // Set changes.
        BlockState newBlockState = GetBlockState(rawProps);
        world.SetBlockState(blockPos, newBlockState, SetMode.Immediate | SetMode.SendMultiplayer);

        return true;
    }

    public override BlockState GetBlockStateForPlacement(World world, EntityPlayer player, ItemStack stack, BlockPos blockPos, Vector2 hit, ActionMode mode) {
        bool stairs = stack.HasNBTData() && stack.NBTData.Int(STAIRS) == 1;
        // Placement starts from the default metadata and overwrites only the shape and, for
        // stairs, the direction.
        uint rawProps = this.DefaultMetadata;
        Props.Shape (ref rawProps, stairs ? Shape.Stairs : Shape.Platform);
        if (stairs) {
            // Direction follows the player's side: block X 3 with player X 5 gives Right, while
            // player X 3 or less gives Left.
            Props.Dir (ref rawProps, blockPos.X < player.BlockPos.X ? Dir.Right : Dir.Left);
        }
        return GetBlockState(rawProps);
    }

    public override BlockModel CreateModel() => new BlockModelPlatform(Name, this);

    public override int GetDrawOrder(World world, BlockPos blockPos, int renderLayer, uint blockProperties) {
        // Render layer 0 uses the plant draw order; every other layer uses the simple order.
        return renderLayer == 0 ? SimpleDrawOrder(blockPos, renderLayer, SimpleDrawOrders.Plant) : SimpleDrawOrder(blockPos, renderLayer, SimpleDrawOrders.Simple);
    }

    public override void GetColor(World world, BlockPos blockPos, ColorCollector collector, int renderLayer, uint blockProperties) {
        base.GetColor (world, blockPos, collector, renderLayer, blockProperties);
    }

    //==============================================================
    // Properties
    //==============================================================

    public class Properties : BlockProperties
    {
        private readonly BlockProperty shapeProp, dirProp, railingProp, railLayerProp;

        public Properties(BlockPlatform block) : base(block) {
            // Each property is real and is placed after the previous one, so shape takes bit 0 and
            // dir, railing and raillayer follow. Shape and dir ranges come from their enum value
            // counts, and railing and raillayer get one bit each. Going past eight real bits
            // throws here.
            shapeProp = PropertySet.Add(SHAPE, 0, System.Enum.GetValues(typeof(Shape)).Length - 1);
            dirProp = PropertySet.Add(DIR, 0, System.Enum.GetValues(typeof(Dir)).Length - 1);
            railingProp = PropertySet.Add(RAILING);
            railLayerProp = PropertySet.Add(RAILLAYER);
        }

        public Shape Shape(uint raw) => (Shape) shapeProp.Get(raw);
        public void Shape(ref uint raw, Shape shape) => shapeProp.Set(ref raw, (int) shape);

        public Dir Dir(uint raw) => (Dir) dirProp.Get(raw);
        public void Dir(ref uint raw, Dir dir) => dirProp.Set(ref raw, (int) dir);

        public bool Railing(uint raw) => railingProp.GetBool(raw);
        public void Railing(ref uint raw, bool railing) => railingProp.Set(ref raw, railing);

        public RailLayer RailLayer(uint raw) => (RailLayer) railLayerProp.Get(raw);
        public void RailLayer(ref uint raw, RailLayer railLayer) => railLayerProp.Set(ref raw, (int) railLayer);
    }

}
