/*
 * Bridges the dedicated server to the game's chunk system. It works out which chunks a player must
 * receive or drop after moving, fetches chunks from the world's provider, and saves chunks through
 * one shared loader. Its static fields read Game.Instance.World when the class is first used, so
 * the game world must exist by then.
 */
namespace DedicatedServer;
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using Vector2Int = UnityEngine.Vector2Int;

public static class ChunkHelper
{
    public static IChunkProvider ChunkProvider => Game.Instance.World.ChunkProvider;

    private const int PLAYER_VIEW_RADIUS = 4;

    private static IChunkGenerator chunkGenerator = new ChunkGeneratorBiome(Game.Instance.World);

    // Better than creating a new one for each packet
    private static ChunkLoader loader = new ChunkLoader();

    [NotNull]
    public static Chunk GetOrCreateChunk(ChunkPos pos)
    {
        return ChunkProvider.ProvideChunk(pos);
    }

    /// <summary>
    /// Returns (toLoad, toUnLoad) for a move from oldPos to newPos by comparing the 9 by 9 chunk
    /// squares (radius 4) around the old and new chunk. A move under 8 blocks, or one that stays in
    /// the same chunk, returns two empty lists.
    /// </summary>
    public static Tuple<List<ChunkPos>, List<ChunkPos>> GetChunksToLoad(BlockPos oldPos, BlockPos newPos)
    {

        ChunkPos newChunkPos = new(newPos);
        var playerMoveDist = oldPos.Pos - newPos.Pos;
        List<ChunkPos> toLoad = new();
        List<ChunkPos> toUnLoad = new();

        if (playerMoveDist.sqrMagnitude >= 8 * 8)
        {
            ChunkPos oldChunkPos = new(oldPos);
            var playerChunkMoveDist = newChunkPos.Pos - oldChunkPos.Pos;
            int viewRadius = PLAYER_VIEW_RADIUS;

            if (!playerChunkMoveDist.Equals(new Vector2Int(0, 0)))
            {
                for (int x = newChunkPos.X - viewRadius; x <= newChunkPos.X + viewRadius; x++)
                {
                    for (int y = newChunkPos.Y - viewRadius; y <= newChunkPos.Y + viewRadius; y++)
                    {
                        var cPos = new Vector2Int(x, y);
                        // A chunk inside the new square but outside the old one has not been sent
                        // yet. Moving one chunk along +x loads only the column at newX+4, which is
                        // nine chunks.
                        var cPosInOldPos = Overlaps(cPos, oldChunkPos.Pos, viewRadius);
                        if (!cPosInOldPos)
                        {
                            toLoad.Add(new ChunkPos(cPos));
                        }

                        // The mirrored chunk cPos - move lies in the old square, and if it falls
                        // outside the new one it is dropped. Jumps of 1000 or more chunks skip
                        // this step, which leaves toUnLoad empty.
                        if (playerChunkMoveDist.sqrMagnitude < 1000000) // 1000 * 1000
                        {
                            var oldPosInNewPos = Overlaps(cPos - playerChunkMoveDist, newChunkPos.Pos, viewRadius);
                            if (!oldPosInNewPos)
                            {
                                ChunkPos c = new(cPos - playerChunkMoveDist);
                                toUnLoad.Add(c);
                            }
                        }
                    }
                }
            }
        }

        return new(toLoad, toUnLoad);
    }

    /// <summary>
    /// Writes each chunk the provider reports as loaded into the planet zone's world, reusing the
    /// one shared loader.
    /// </summary>
    public static void SaveAllChunks()
    {
        // Save all the chunks
        foreach (Chunk chunk in ChunkProvider.GetLoadedChunks())
        {
            loader.SaveChunk(Game.Instance.Planet.Zone.World!, chunk);
        }
    }

    public static void SaveChunkData(Chunk chunk) =>
        loader.SaveChunk(Game.Instance.Planet.Zone.World!, chunk);

    /// <summary>
    /// This is an inclusive square test that is true when both axis distances are at most radius.
    /// An offset of (4,4) overlaps, but (5,0) does not.
    /// </summary>
    private static bool Overlaps(Vector2Int v1, Vector2Int v2, int radius)
    {
        int dx = v1.x - v2.x;
        int dy = v1.y - v2.y;
        return dx >= -radius && dx <= radius && dy >= -radius && dy <= radius;
    }

    internal static void QueueUnload(ChunkPos chunkToRemove) => ChunkProvider.QueueUnload(chunkToRemove);
    internal static void DontUnload(ChunkPos chunkToAdd) { }
}
