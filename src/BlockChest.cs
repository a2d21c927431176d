/*
 * Defines a block that owns a chest block entity: lifecycle events go to an EntityContainer after
 * the base handling, use requests go on to the chest entity, and breaking the block empties that
 * entity's inventory into the drop list. The chest entity is looked up from the world at the
 * block's position each time and is not held in a field.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockChest : BlockSimple, IBlockEntityProvider
{
    public const string CHEST = "chest";

    public static ClassData<Block> ClassData => new(CHEST, (name, data) =>
    {
        return SetBlockProperties(new BlockChest(name), data);
    });

    public BlockChest(string name) : base(name)
    {
        EntityContainer = new(this);
    }

    public override List<ItemStack> GetDrops(World world, BlockPos blockPos, BlockState blockState)
    {
        // Starts from the base drops and appends every non-empty slot of the chest inventory. With
        // no chest entity at the position, only the base drops are returned.
        var drops = base.GetDrops(world, blockPos, blockState);
        if (GetChestEntity(world, blockPos) is IInventoryProvider inventoryProvider)
        {
            var inventory = inventoryProvider.ProvideInventory();
            for (int i = 0, l = inventory.Size; i < l; ++i)
            {
                var itemStack = inventory[i];
                if (!itemStack.Empty)
                {
                    drops.Add(itemStack);
                    // The slot is emptied once its stack is moved into the drop list, so that
                    // stack now lives only in the returned list.
                    inventory[i] = Items.EMPTY;
                }
            }
        }
        return drops;
    }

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

    public BlockEntity CreateBlockEntity(World world, BlockPos blockPos) => (BlockEntity)Entities.Build(world, CHEST, blockPos);
    public void SetupClientBlockEntity(World world, BlockEntity blockEntity)
    {
    }

    /// <summary>
    /// Returns false when no chest entity is found at the position.
    /// </summary>
    public override bool OnUse(World world, BlockPos blockPos, BlockState blockState, Vector2 hit, EntityBase entity) => GetChestEntity(world, blockPos)?.Use(blockPos, hit, entity) ?? false;

    /// <summary>
    /// The as-cast yields null when the position has no block entity or has one of another type,
    /// and both callers handle that null.
    /// </summary>
    private BlockEntityChest GetChestEntity(World world, BlockPos blockPos) => world.GetBlockEntity(blockPos) as BlockEntityChest;

    public override int GetDrawOrder(World world, BlockPos blockPos, int renderLayer, uint blockProperties) => SimpleDrawOrder(blockPos, renderLayer, SimpleDrawOrders.Plant);
}
