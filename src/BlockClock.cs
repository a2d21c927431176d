/*
 * Defines a foreground-only multiblock, one wide and two high, that owns a clock block entity.
 * Place, load and pre-remove events run the base multiblock handling first and then the
 * EntityContainer. The entity itself is built by name through Entities when requested.
 */
using UnityEngine;

public class BlockClock : BlockMultiblock, IBlockEntityProvider
{
    public const string CLOCK = "clock";

    public static ClassData<Block> ClassData => new(CLOCK, (name, data) =>
    {
        return SetBlockProperties(new BlockClock(name), data);
    });

    public BlockClock(string name) : base(name)
    {
        Width = 1;
        Height = 2;
        FullBlock = false;

        // There is one container per block type, and the lifecycle overrides below forward to it.
        EntityContainer = new(this);
    }

    public override bool CanBePlacedInBlockLayer(World world, BlockLayer layer) => layer == BlockLayer.FG;

    private readonly EntityContainer EntityContainer;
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

    public BlockEntity CreateBlockEntity(World world, BlockPos blockPos) => (BlockEntity)Entities.Build(world, CLOCK, blockPos);
    public void SetupClientBlockEntity(World world, BlockEntity blockEntity)
    {
    }

    /// <summary>
    /// The model covers a 1 by 2 rectangle from the origin, which matches the Width and Height set
    /// in the constructor.
    /// </summary>
    public override BlockModel CreateModel() => new BlockModelSimpleMultiblock(Name, this, new Rect(0, 0, 1, 2));

    public override int GetDrawOrder(World world, BlockPos blockPos, int renderLayer, uint blockProperties) => SimpleDrawOrder(blockPos, renderLayer, SimpleDrawOrders.Plant);
}
