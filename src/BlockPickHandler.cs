/*
 * Picks the block at a position into the player's hotbar. It takes the foreground block, or the
 * background block if the foreground is air, and asks that block for its pick stack. It then
 * activates a chosen hotbar slot and places the stack there, unless a matching stack already sits
 * in the hotbar.
 */
using UnityEngine;

public class BlockPickHandler
{
    private Sound itemSwitchSound;

    public void PostInit()
    {
        this.itemSwitchSound = Sound.GetByName("itemSwitch");
    }

    public ItemStack PickBlock(World world, EntityPlayer player, Vector2Int pos)
    {
        var blockPos = new BlockPos(pos, BlockLayer.FG);
        var blockState = world.GetBlockState(blockPos);
        if (blockState == Blocks.AIR)
        {
            blockPos = new BlockPos(blockPos.Pos, BlockLayer.BG);
            blockState = world.GetBlockState(blockPos);
        }

        var pickedStack = blockState.Block.GetPickBlock(world, blockPos, blockState);
        if (pickedStack.Empty) return pickedStack;

        player.ProvideContainer("");
        var slot = this.FindBestPickBlockSlot(player.Hotbar, pickedStack, out var foundSimilar);
        player.Hotbar.ActiveSlot = slot;

        // A slot that already holds a matching stack is only made active, and its contents stay as
        // they were.
        if (!foundSimilar) slot.Tram = pickedStack;

        if (player.IsClientPlayer)
            this.itemSwitchSound.Play(false);
        return pickedStack;
    }

    /// <summary>
    /// Slots are tried in this order: the first slot with an alike stack, then the active slot if
    /// it is empty, then the first empty slot. If none fits, the active slot is returned and its
    /// contents get replaced.
    /// </summary>
    private Slot FindBestPickBlockSlot(Hotbar hotbar, ItemStack pickedStack, out bool foundSimilar)
    {
        foundSimilar = false;

        // Check for similar items in the hot bar.
        for (int i = 0; i < hotbar.Size; i++)
        {
            var slot = hotbar[i];
            if (((ItemStack)slot.Tram).StackIsAlike(pickedStack))
            {
                foundSimilar = true;
                return slot;
            }
        }

        // Choose active slot if its empty.
        if (hotbar.ActiveSlot.Empty)
        {
            return hotbar.ActiveSlot;
        }

        // Check for empty slots in the hot bar.
        for (int i = 0; i < hotbar.Size; i++)
        {
            var slot = hotbar[i];
            if (slot.Empty)
            {
                return slot;
            }
        }

        // Choose currently active slot.
        return hotbar.ActiveSlot;
    }
}
