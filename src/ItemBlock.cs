/*
 * Item form of a Block. Each constructed ItemBlock records itself in a static map keyed by its
 * block, so GetItemBlock can find it, returning Items.AIR for unmapped blocks. On use, the block
 * gets the first chance to handle the use itself. Otherwise the target position is checked for
 * edit permission and placeability, a placement state is computed and set through PlaceBlockAt. On
 * success a sound plays and the session carries the block's place cooldown. Icon, colour, tooltip,
 * tab and sub-item queries are passed on to the block.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemBlock : Item
{
    /// <summary>
    /// Dictionary.Add throws when a key is already present, so creating a second ItemBlock for the
    /// same block throws.
    /// </summary>
    static Dictionary<Block, ItemBlock> itemBlockMap = new Dictionary<Block, ItemBlock>();

    public static ItemBlock GetItemBlock(Block block)
    {
        if (itemBlockMap.TryGetValue(block, out ItemBlock itemBlock))
        {
            return itemBlock;
        }

        return Items.AIR;
    }

    public Block Block { get; private set; }

    public static Sound itemPlaceSound = Sound.GetByName("itemPlace");

    public ItemBlock(Block block) : base(block.Name)
    {
        Block = block;
        itemBlockMap.Add(block, this);
    }

    /// <summary>
    /// Shared zero-cooldown sessions, reused when the block has no place cooldown.
    /// </summary>
    public static ItemUseSession FGOK =
        new ItemUseSession(Items.EMPTY, ActionMode.Primary, 0);

    public static ItemUseSession BGOK =
        new ItemUseSession(Items.EMPTY, ActionMode.Secondary, 0);

    public override ItemUseSession OnItemUse(CarryComponent carryHandler,
        Vector2 aimPos, ActionMode mode)
    {
        ItemStack itemStack = carryHandler.Holding;
        EntityPlayer player = carryHandler.Player;
        World world = player.World;

        if (!itemStack.Empty)
        {
            // Any session other than FAIL is returned as is, and normal placement is skipped.
            ItemUseSession session = Block.OnUseAsItem
                (world, player, itemStack, aimPos, mode);

            if (session != ItemUseSession.FAIL)
            {
                return session;
            }

            BlockPos blockPos = ItemUseSession.GetBlockPos(aimPos, mode);

            if (!player.CanPlayerEdit(blockPos, itemStack) ||
                !world.MayPlace(Block, blockPos, player, itemStack))
            {
                return ItemUseSession.FAIL;
            }

            BlockState newState = Block.GetBlockStateForPlacement(world, player, itemStack,
                blockPos, aimPos, mode);

            if (PlaceBlockAt(itemStack, player, world,
                blockPos, aimPos, newState))
            {
                itemPlaceSound.Play(aimPos);
                int placeCooldown = Block.PlaceCooldown;

                // Example: PlaceCooldown 5 yields a new session with cooldown 5 in the current
                // mode. A cooldown of 0 yields FGOK for Primary and BGOK for every other mode.
                return placeCooldown > 0 ? new ItemUseSession
                    (Items.EMPTY, mode, placeCooldown) :

                    mode == ActionMode.Primary ? FGOK : BGOK;
            }
        }
        return ItemUseSession.FAIL;
    }

    public virtual bool PlaceBlockAt(ItemStack stack, EntityPlayer player,
        World world, BlockPos blockPos, Vector2 hit, BlockState newState)
    {
        // Placing a state identical to the current one returns false, so no sound or cooldown
        // follows. Otherwise the existing block is broken through the player handler before the
        // new state is set.
        if (world.GetBlockState(blockPos) != newState)
        {
            Game.Instance.PlayerHandler.BreakBlock ( world, player, stack, blockPos );
            world.SetBlockState(blockPos, newState, SetMode.Immediate | SetMode.NotifyNeighbors | SetMode.SendMultiplayer);
            return true;
        }
        return false;
    }

    public override bool IsDummy()
    {
        // Dummy status follows the block rather than the item type.
        return Block.IsDummy();
    }

    public override void GetSubItems(List<ItemStack> list)
    {
        Block.GetSubBlocks(list);
    }

    public override bool IsInTab(CreativeTab tab, ItemStack itemStack)
    {
        return Block.IsInTab(tab, itemStack);
    }

    public override string GetIcon(ItemStack itemStack)
    {
        return Block.GetIcon(itemStack);
    }

    public override Color GetColor(ItemStack itemStack)
    {
        return Block.GetItemColor(itemStack);
    }

    public override string GetToolTip(ItemStack itemStack)
    {
        return Block.GetToolTip(itemStack);
    }
}
