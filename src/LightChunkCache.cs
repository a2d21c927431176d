/*
 * Keeps a 5 by 4 window of chunk caches whose origin is Pos; each cache holds the per-block light
 * behavior of one chunk and the lights that reach it. Setting Pos shifts the window through Move,
 * which reuses caches by wrapping their indices and drops chunks that no longer match their slot.
 * Update then builds or refreshes every cache against the chunk's LastUpdate stamp and gathers the
 * chunk's lights and the processor's transient lights. It then copies each light into the eight
 * neighbouring caches so that light crosses chunk borders. World must be set before Update runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightChunkCache
{
    public const int CHUNK_WIDTH = 5;
    public const int CHUNK_HEIGHT = 4;

    /// <summary>
    /// Chunks are 16 blocks wide, so the window covers 80 by 64 blocks.
    /// </summary>
    public const int BLOCK_WIDTH = CHUNK_WIDTH << 4;
    public const int BLOCK_HEIGHT = CHUNK_HEIGHT << 4;

    private ChunkPos pos;

    public World World { get; set; }

    public ChunkPos Pos
    {
        get => pos;
        set
        {
            // The old origin is kept so the shift can be passed to Move; assigning the same
            // position does nothing.
            ChunkPos chunkPos = this.pos;
            this.pos = value;
            if (chunkPos != this.pos)
            {
                Move(new Vector2Int(pos.X - chunkPos.X, pos.Y - chunkPos.Y));
            }
        }
    }

    private ChunkCache[,] chunks = new ChunkCache[CHUNK_WIDTH, CHUNK_HEIGHT];
    /// <summary>
    /// Spare array that Move fills and then swaps with chunks, so a shift needs no new allocation.
    /// </summary>
    private ChunkCache[,] chunks2 = new ChunkCache[CHUNK_WIDTH, CHUNK_HEIGHT]; // used for Move


    public LightChunkCache()
    {
        for (int j = 0; j < CHUNK_HEIGHT; j++)
            for (int i = 0; i < CHUNK_WIDTH; i++)
                chunks[i, j] = new ChunkCache();
    }

    public void Update()
    {
        //move old stuff to final thing
        //update other cached stuff
        for (int j = 0; j < CHUNK_HEIGHT; j++)
        {
            for (int i = 0; i < CHUNK_WIDTH; i++)
            {
                ChunkCache cache = chunks[i, j];
                Chunk chunk = cache.Chunk;
                // A null Chunk marks a slot that Move cleared or that was never filled; the chunk
                // stays null while World reports it as not generated, and the build is retried on
                // the next Update.
                if (chunk == null)
                {
                    //if the chunk is null, it's not updated and might contain invalid data. most likely a new chunk, or a chunk we moved to. Build it if we can.
                    RefreshChunk(cache);
                    chunk = cache.Chunk;
                }

                cache.localLights.Clear();
                if (chunk != null)
                {
                    // Right after a fresh build modTime already equals LastUpdate, so this second
                    // call only rebuilds chunks edited since their last caching.
                    RefreshChunk(cache);
                    //it's changed? :idk: update localLights 
                    chunk.GetLocalLights(cache.localLights);
                }
            }
        }

        //add lights from processor queue
        foreach (LocalLight light in Game.Instance.LightSystem.LightProcessor.TransientList)
        {
            // Lights outside the window get a null cache and are dropped; the list is then
            // cleared, so each transient light lasts one Update.
            ChunkCache cache = GetChunkCache(ChunkPos.FromPoint(light.pos));
            cache?.localLights.Add(light);
        }
        Game.Instance.LightSystem.LightProcessor.ClearTransientList();

        //spread out lights :sob:
        for (int j = 0; j < CHUNK_HEIGHT; j++)
        {
            for (int i = 0; i < CHUNK_WIDTH; i++)
            {
                ChunkCache cache = chunks[i, j];
                Chunk chunk = cache.Chunk;
                if (chunk == null)
                    continue;

                foreach (var light in cache.localLights)
                {
                    // Only lights whose own chunk is this one are spread, so copies received from
                    // neighbours are not spread again. This cache's own list is never added to, so
                    // the foreach is not disturbed.
                    if (new BlockPos(light.pos).ChunkPos == chunk.Pos)
                        for (int y = -1; y <= 1; y++)
                            for (int x = -1; x <= 1; x++)
                                if ( (x|y) != 0 )
                                    GetChunkCache(new Vector2Int(i + x, j + y))?.localLights.Add(light);
                }
            }
        }
    }

    /// <summary>
    /// Gets the ChunkCache at (x, y) in our chunk array
    /// </summary>
    private ChunkCache GetChunkCache(Vector2Int p)
    {
        if (p.x < 0 || p.x >= CHUNK_WIDTH || p.y < 0 || p.y >= CHUNK_HEIGHT)
            return null;
        return chunks[p.x, p.y];
    }

    /// <summary>
    /// Gets the ChunkCache at a specific chunk position
    /// </summary>
    private ChunkCache GetChunkCache(ChunkPos chunkPos) =>
        GetChunkCache(chunkPos.Pos - Pos.Pos);

    public BlockLightBehavior GetBlockLightBehavior(Vector2Int pos)
    {
        ChunkCache cache = GetChunkCache(ChunkPos.FromBlock(pos));
        if (cache == null)
            return nothing;
        // Masking with 15 gives the block's index inside its chunk, also for negative coordinates:
        // -1 & 15 is 15. Blocks outside the window get nothing, which passes light with a black
        // color.
        return cache.lightBehaviors[pos.x & 15, pos.y & 15];
    }

    public List<LocalLight> GetLights(ChunkPos chunkPos)
    {
        // Returns null for chunks outside the window.
        return GetChunkCache(chunkPos)?.localLights ?? null;
    }

    /// <summary>
    /// Hopefully we can just move some stuff around without having to reload everything
    /// </summary>
    /// <param name="delta"></param>
    public void Move(Vector2Int delta)
    {
        // Each cache moves delta slots back, wrapping through Mod: with delta (1, 0) the cache in
        // column 1 lands in column 0, and column 0's cache wraps to the other side.
        for (int j = 0; j < CHUNK_HEIGHT; j++)
            for (int i = 0; i < CHUNK_WIDTH; i++)
            {
                int x = MathHelper.Mod(i - delta.x, CHUNK_WIDTH);
                int y = MathHelper.Mod(j - delta.y, CHUNK_HEIGHT);
                chunks2[x, y] = chunks[i, j];
            }

        //swap caches around yay
        ChunkCache[,] temp = chunks;
        chunks = chunks2;
        chunks2 = temp;

        //update chunk poses to match new data
        for (int j = 0; j < CHUNK_HEIGHT; j++)
        {
            for (int i = 0; i < CHUNK_WIDTH; i++)
            {
                ChunkCache cache = chunks[i, j];
                Chunk chunk = cache.Chunk;
                ChunkPos pos = new(Pos.X + i, Pos.Y + j);
                // A cache that wrapped to the far side holds a chunk from the wrong position;
                // clearing it makes Update build the right chunk there.
                if (chunk != null && chunk.Pos != pos)
                {
                    cache.Chunk = null;
                }
                cache.Pos = pos;
            }
        }
    }

    private void RebuildChunks()
    {
        for (int j = 0; j < CHUNK_HEIGHT; j++)
        {
            for (int i = 0; i < CHUNK_WIDTH; i++)
            {
                ChunkCache cache = chunks[i, j];
                cache.Chunk = null;
                cache.Pos = Pos.Offset(i, j);
                BuildChunk(cache);
            }
        }
    }

    private void RefreshChunk(ChunkCache cache)
    {
        Chunk chunk = cache.Chunk;
        if (chunk != null)
        {
            //recache chunk if there's been a change to the chunk
            if (chunk.LastUpdate != cache.modTime)
                RebuildChunk(cache);
        }
        else
        {
            //this is a chunk freshly moved in. do initial caching.
            BuildChunk(cache);
        }
    }

    /// <summary>
    /// modTime is reset before the generated check, so a cache whose chunk is still missing keeps
    /// no stale stamp.
    /// </summary>
    private void BuildChunk(ChunkCache chunkCache)
    {
        ChunkPos pos = chunkCache.Pos;
        chunkCache.modTime = 0;

        if (World.IsChunkGenerated(pos))
        {
            Chunk chunk = World.GetChunkFromChunkPos(pos);
            chunkCache.Chunk = chunk;

            RebuildChunk(chunkCache);
        }
    }

    /// <summary>
    /// Reads all 256 block states, stores each behavior, then stamps modTime with LastUpdate so
    /// that RefreshChunk skips the chunk until it changes again.
    /// </summary>
    private void RebuildChunk(ChunkCache chunkCache)
    {
        Chunk chunk = chunkCache.Chunk;
        for (int x = 0; x < 16; x++)
        {
            for (int y = 0; y < 16; y++)
            {
                BlockState state = chunk.GetBlockState(new(x, y));
                BlockLightBehavior behavior = state.Block.GetLightBehaviour(state);
                chunkCache.lightBehaviors[x, y] = behavior;
            }
        }
        chunkCache.modTime = chunk.LastUpdate;
    }

    public static BlockLightBehavior nothing = new(true, Color.black);

    private class ChunkCache
    {
        public Chunk Chunk;
        public ChunkPos Pos;
        public long modTime;

        public List<LocalLight> localLights = new();
        public BlockLightBehavior[,] lightBehaviors = new BlockLightBehavior[16, 16];
    }
}
