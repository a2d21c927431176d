/*
 * Reads chunks from region files under the save directory and writes them back, and refuses file
 * access in client mode. LoadChunk returns null when nothing is saved for the position. The chunk
 * it returns still needs OnLoad to add its queued entities.
 */
using System;
using UnityEngine;

public class ChunkLoader {

    /// <summary>
    /// Throws in client mode, where chunk files must not be touched.
    /// </summary>
    public Chunk LoadChunk(World world, ChunkPos chunkPos) {
        if (!Game.Instance.IsClient) {
            string path = Game.Instance.GetSaveDirectory();
            if (RegionFileManager.IsChunkSaved(path, chunkPos)) {
                NBTCompound compound = RegionFileManager.GetChunkData(path, chunkPos);

                if (compound != null) {
                    Chunk chunk = new Chunk(world, compound);
                    chunk.LoadEntities(compound);
                    return chunk;
                }
            }
        } else {
            throw new Exception("Attempt to access chunk files when in client mode");
        }
        
        return null;
    }

    /// <summary>
    /// Saving needs a non-client game with GameConfig.dontLoadFromDisk false.
    /// </summary>
    public static bool CanSaveToDisk() {
        return !Game.Instance.IsClient && !GameConfig.dontLoadFromDisk;
    }

    public void SaveChunk(World world, Chunk chunk) {
        if (CanSaveToDisk()) {
            NBTCompound compound = new NBTCompound();
            chunk.SaveToCompound(compound);
            RegionFileManager.SaveChunkData(Game.Instance.GetSaveDirectory(), chunk.Pos, compound);
        }
    }

    public static void SaveAllChunksToFile() {
        if (CanSaveToDisk()) {
            World world = Game.Instance.World;
            Debug.Log("Saving all chunks");
            ChunkProvider provider = world.ChunkProvider as ChunkProvider;
            // Each loaded chunk is saved through the provider's SaveChunkData rather than through
            // SaveChunk.
            foreach (Chunk chunk in world.ChunkProvider.GetLoadedChunks()) {
                provider.SaveChunkData(chunk);
            }
        }
    }
}
