/*
 * Uses the foreground block under an aim point and passes the aim point reduced to its position
 * within the block, so x 3.25 becomes 0.25.
 */
using UnityEngine;

public class BlockUseHandler
{
    public void PostInit()
    {
    }

    public bool UseBlock(World world, EntityPlayer player, Vector2 aimPos)
    {
        var blockPos = new BlockPos(aimPos, BlockLayer.FG);
        aimPos.x = MathHelper.Mod(aimPos.x, 1f);
        aimPos.y = MathHelper.Mod(aimPos.y, 1f);
        var blockState = world.GetBlockState(blockPos);

        return blockState.Block.OnUse(world, blockPos, blockState, aimPos, player);
    }
}
