/*
 * Decides whether a player can reach an aimed block by casting rays through the block grid. The
 * player overload tries the aim point first, then four points offset by ±0.49 from the aimed
 * block's position, and returns Ok on the first success. CheckRangeDebug wraps each cast and,
 * while showDebug is set, draws it in a colour chosen by the result.
 */
using System;
using UnityEngine;

public static class Ranging {

    public const float DEFAULT_REACH = 4f;
    public static bool showDebug;

    public enum Range {
        Ok, Air, Blocked, TooFar
    }

    public static Range CheckRange(EntityPlayer player, Vector2 aimPos, float reach=DEFAULT_REACH) {

        var feetPos = player.Position + new Vector2(0, 0.25f);
        var world = player.World;
        var result = CheckRangeDebug(world, feetPos, aimPos, reach);
        if (result == Range.Ok) {
            return Range.Ok;
        }
        // Keeps the lowest enum value seen, so a corner that gives Air outranks one that gives
        // Blocked or TooFar.
        var worst = result;

        var target = new BlockPos(aimPos).Vector2;
        var offsets = new Vector2[] { new Vector2(-0.49f, -0.49f), new Vector2(-0.49f, 0.49f), new Vector2(0.49f, 0.49f), new Vector2(0.49f, -0.49f) };

        for (int i = 0; i < 4; i++) {

            result = CheckRangeDebug(world, feetPos, target + offsets[i], reach);
            if (result == Range.Ok) {
                return Range.Ok;
            }

            if (result < worst) {
                worst = result;
            }

        }

        return worst;
    }

    public static Range CheckRangeDebug(World world, Vector2 startPos, Vector2 stopPos, float reach=DEFAULT_REACH) {
        
        var result = CheckRange(world, startPos, stopPos, reach);

        if (showDebug) {
            Color color = Color.clear;
            switch (result) {
                case Range.Ok:
                    color = Color.green;
                    break;
                case Range.Air:
                    color = Color.cyan;
                    break;
                case Range.Blocked:
                    color = Color.red;
                    break;
                case Range.TooFar:
                    color = Color.black;
                    break;
            }

            UnityEngine.Debug.DrawLine(startPos, stopPos, color);
            Debug.OutlineBlock(new BlockPos(stopPos), color);
        }

        return result;

    }

    public static Range CheckRange(World world, Vector2 startPos, Vector2 stopPos, float reach=DEFAULT_REACH) {

        var targetPos = new BlockPos(stopPos);
        var dif = stopPos - startPos;
        var r = dif.magnitude;
        var dir = dif.normalized;

        // Past reach, the end point is pulled back to exactly reach along the ray; within reach,
        // the ray is shortened to end at the target so it cannot hit blocks behind it.
        if (r > reach) {
            stopPos = startPos + dir * reach;
        } else {
            reach = r;
        }

        var hit = BlockRayCast.RayCast(world, startPos, dir, reach, 1);
        var targetPos2 = new BlockPos(stopPos);

        if (hit.Result.collider == null) { // no block hit

            // With no hit, the result is Air when the end point, after any clamping, still lies in
            // the aimed block, and TooFar otherwise.
            return (targetPos.Pos == targetPos2.Pos) ? Range.Air : Range.TooFar;
            
        } else {
            
            // A hit counts only if it is the aimed block itself; any nearer block gives Blocked.
            return (targetPos.Pos == hit.BlockPos.Pos) ? Range.Ok : Range.Blocked;
        }
    }
}
