/*
 * Defines a two-high door multiblock whose state records which part a cell is, whether the door is
 * ajar and which way it faces. Using the door toggles ajar, and wrenching flips the facing. Both
 * handlers write the new state at the root cell with part 0, so the write goes through the lower
 * cell whichever cell was clicked. Only the lower cell of a closed door reports a collision box.
 */
using UnityEngine;

public class BlockDoor : BlockMultiblock
{
    public const string DOOR = "door";
    public const string AJAR = "ajar";
    public const string FACINGRIGHT = "facingright";

    public static ClassData<Block> ClassData => new(DOOR, (name, data) =>
    {
        return SetBlockProperties(new BlockDoor(name), data);
    });

    private readonly Sound soundOpen, soundClose;

    /// <summary>
    /// The x values are in sixteenths of a block and place a thin slab near the left or right edge.
    /// </summary>
    protected BlockShape closedDoorShapeLeft = new BlockShapeBox(new Vector2(3.5f / 16f, 1f), new Vector2(3f / 16f, 2f), false);
    protected BlockShape closedDoorShapeRight = new BlockShapeBox(new Vector2(12.5f / 16f, 1f), new Vector2(3f / 16f, 2f), false);

    public BlockDoor(string name) : base(name)
    {
        Width = 1;
        Height = 2;
        soundOpen = Sound.GetByName("doorOpen");
        soundClose = Sound.GetByName("doorClose");
    }

    public override BlockShape GetBlockShape(World world, BlockPos pos, BlockState blockState)
    {
        byte md = blockState.Metadata;
        bool isLowerHalf = Props.Part(md) == 0;
        bool facingRight = Props.FacingRight(md);
        // Ajar doors and the upper cell return the empty shape, so a closed door collides only
        // through its lower cell.
        if (!Props.Ajar(md))
        {
            if (isLowerHalf)
            {
                if (!facingRight)
                {
                    // facing left
                    return closedDoorShapeLeft;
                }
                else
                {
                    // facing right
                    return closedDoorShapeRight;
                }
            }
        }
        return BlockShapes.Empty;
    }

    public override bool CanBePlacedInBlockLayer(World world, BlockLayer layer) => layer == BlockLayer.FG;

    public override BlockProperties CreateProperties() => new Properties(this);
    public Properties Props => (Properties)BlockProperties;

    public override BlockState GetBlockStateForPlacement(World world, EntityPlayer player, ItemStack stack, BlockPos blockPos, Vector2 hit, ActionMode mode)
    {
        uint md = DefaultMetadata;
        Props.Part(ref md, 0);
        // A door placed to the left of the player faces right. A door placed to the right of the
        // player, or in the same column, faces left.
        Props.FacingRight(ref md, blockPos.X < player.BlockPos.X);
        Props.Ajar(ref md, false);
        return GetBlockState(md);
    }

    public override bool OnUse(World world, BlockPos blockPos, BlockState blockState, Vector2 hit, EntityBase entity)
    {
        uint md = blockState.Metadata;
        // ajar holds the new, toggled value. The sound chosen from it plays at the clicked cell,
        // not at the root.
        bool ajar = !Props.Ajar(md);
        // The root comes from the clicked cell's part before Part is reset to 0 below, so clicking
        // the upper cell still finds the lower one.
        BlockPos root = GetRootBlockPos(blockPos, Props.Part(md));
        (ajar ? soundOpen : soundClose).Play(blockPos.Vector2);
        Props.Ajar(ref md, ajar);
        Props.Part(ref md, 0);
        BlockState newState = GetBlockState(md);
        world.SetBlockState(root, newState, SetMode.Default);
        return true;
    }

    public override bool OnWrench(World world, BlockPos blockPos, BlockState blockState, Vector2 hit, EntityBase entity, ItemStack wrench)
    {
        uint md = blockState.Metadata;
        bool facingRight = !Props.FacingRight(md);
        // The root is found the same way as in OnUse, and the flipped facing is written there with
        // part 0.
        BlockPos root = GetRootBlockPos(blockPos, Props.Part(md));
        Props.FacingRight(ref md, facingRight);
        Props.Part(ref md, 0);
        BlockState newState = GetBlockState(md);
        world.SetBlockState(root, newState, SetMode.SendMultiplayer);
        return true;
    }

    public override BlockModel CreateModel() => new BlockModelDoor(Name, this);
    public override int GetDrawOrder(World world, BlockPos blockPos, int renderLayer, uint blockProperties) => SimpleDrawOrder(blockPos, renderLayer, SimpleDrawOrders.Plant);

    public class Properties : BlockMultiblock.Properties
    {
        private readonly BlockProperty ajarProp;
        private readonly BlockProperty facingRightProp;

        /// <summary>
        /// Ajar and facing are added after the part property that the base multiblock properties
        /// define.
        /// </summary>
        public Properties(BlockDoor block) : base(block)
        {
            ajarProp = PropertySet.Add(AJAR, 1);
            facingRightProp = PropertySet.Add(FACINGRIGHT, 1);
        }

        public bool Ajar(uint raw) => ajarProp.GetBool(raw);
        public void Ajar(ref uint raw, bool value) => ajarProp.Set(ref raw, value);

        public bool FacingRight(uint raw) => facingRightProp.GetBool(raw);
        public void FacingRight(ref uint raw, bool value) => facingRightProp.Set(ref raw, value);
    }
}
