/*
 * Keeps the chunks of one world in a concurrent map keyed by chunk position. A missing chunk is
 * taken from memory first, then from disk through the ChunkLoader, and otherwise created empty and
 * generated. Unloading is deferred. QueueUnload records a position and sets the chunk's
 * unloadQueued flag, and any later GetLoadedChunk clears that flag. Tick drains the queue from its
 * end and drops only chunks still flagged. Each dropped chunk gets OnUnload and is saved unless a
 * multiplayer client connection is up.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

public class ChunkProvider : IChunkProvider {
    /// <summary>
    /// Positions waiting to be unloaded, kept in a list; the Contains checks in both QueueUnload
    /// overloads keep duplicates out.
    /// </summary>
    private readonly List<ChunkPos> droppedChunksSet = new List<ChunkPos>();
    protected ConcurrentDictionary<ChunkPos, Chunk> chunkMap = new ConcurrentDictionary<ChunkPos, Chunk>();
    protected IChunkGenerator chunkGenerator;
    protected ChunkLoader loader;
    protected World world;

    public ChunkProvider( World world, IChunkGenerator chunkGenerator ) {
        this.world = world;
        loader = new ChunkLoader();
        this.chunkGenerator = chunkGenerator;
        Game.Instance.Debug.Add( new Debug.Line( "Chunks", ( build ) => { build.Append( LoadedChunkCount ); } ) );
    }

    /// <summary>
    /// A hit clears unloadQueued, so looking a chunk up cancels its pending unload. A miss returns
    /// null.
    /// </summary>
    public Chunk GetLoadedChunk( ChunkPos pos ) {
        if ( chunkMap.TryGetValue( pos, out Chunk loadedChunk ) ) {
            loadedChunk.unloadQueued = false;
        }
        return loadedChunk;
    }

    public static bool CanLoadFromDisk() {
        return !GameConfig.dontLoadFromDisk && !Game.Instance.IsClient;
    }

    public Chunk LoadChunk( ChunkPos pos ) {
        var chunk = GetLoadedChunk( pos );

        if ( chunk == null ) {
            // Clients never read from disk, so on a client a chunk absent from the map yields null
            // here.
            chunk = ( CanLoadFromDisk() ? loader.LoadChunk( world, pos ) : null );
            if ( chunk != null ) {
                chunk.Generated = true;
                chunkMap[pos] = chunk;
                chunk.OnLoad();
            }
        }
        return chunk;
    }

    public void UpdateChunk( ChunkPos chunkPos, NBTCompound compound ) {
        if ( chunkMap.ContainsKey( chunkPos ) ) {
            chunkMap[chunkPos].LoadFromNBTCompound( compound );
            chunkMap[chunkPos].Dirty = true;
            chunkMap[chunkPos].OnLoad();
        }
    }

    public void AddChunk( ChunkPos chunkPosition, Chunk chunk ) {
        // TryAdd keeps whatever chunk is already stored under this position; the new one is
        // neither marked Generated nor loaded.
        if ( chunkMap.TryAdd( chunkPosition, chunk ) ) {
            chunk.Generated = true;
            chunk.OnLoad();
        } else {
            Debug.LogWarning( $"Tried to add a chunk {chunkPosition.X} {chunkPosition.Y} that already existed in the map" );
        }
    }

    public Chunk ProvideChunk( ChunkPos pos ) {
        var chunk = LoadChunk( pos );

        if ( chunk == null ) {
            chunk = CreateEmptyChunk( pos );

            // On a client the fresh empty chunk is returned without being stored in the map or
            // generated, so a later call for the same position builds another one.
            if ( chunk != null && !Game.Instance.IsClient ) {
                chunkMap[pos] = chunk;
                GenerateChunk( chunk );
                chunk.Generated = true;

                // I don't remember why server needs to do this
                if ( !Game.Instance.IsServer ) {
                    chunk.OnLoad();
                }
            }
        }
        return chunk;
    }

    protected Chunk CreateEmptyChunk( ChunkPos pos ) {
        return new Chunk( world, pos );
    }

    protected Chunk GenerateChunk( Chunk chunk ) {
        chunkGenerator.GenerateChunk( chunk );
        return chunk;
    }

    public List<Chunk> GetLoadedChunks() {
        // Returns a copy of the values, so callers can iterate while chunks are added or removed.
        return new List<Chunk>( chunkMap.Values );
    }

    public int LoadedChunkCount => chunkMap.Count;

    public bool IsChunkLoaded( ChunkPos pos ) {
        return chunkMap.ContainsKey( pos );
    }

    public bool IsChunkGenerated( ChunkPos pos ) {
        return chunkMap.ContainsKey( pos );
    }

    public void Tick() {
        int maxCount = 100;

        int droppedChunks = droppedChunksSet.Count;

        // Handles at most 100 queued positions per tick, newest first: with 250 queued, indices
        // 249 down to 150 are visited. Walking backwards lets RemoveAt run without shifting the
        // entries still to be visited.
        for ( int pos = ( droppedChunks - 1 ); pos >= Math.Max( 0, droppedChunks - maxCount ); pos-- ) {
            ChunkPos chunkPosition = droppedChunksSet[pos];
            // A position that is no longer in the map stays queued and is tried again on later
            // ticks.
            // A chunk looked up again since it was queued is kept and leaves the queue.
            if ( chunkMap.TryGetValue( chunkPosition, out Chunk queuedChunk ) && !queuedChunk.unloadQueued ) {
                droppedChunksSet.RemoveAt( pos );
            } else if ( chunkMap.TryRemove( chunkPosition, out Chunk chunkRemoved ) ) {
                chunkRemoved.OnUnload();

                if ( !Game.Instance.MultiplayerClient.IsConnected ) {
                    SaveChunkData( chunkRemoved );
                }

                droppedChunksSet.RemoveAt( pos );
            }
        }
    }

    public void QueueUnload( Chunk chunkIn ) {
        // Unlike the ChunkPos overload, this does not check that the chunk is in the map.
        if ( world.Zone.CanDropChunk( chunkIn.Pos ) && !droppedChunksSet.Contains( chunkIn.Pos ) ) {
            droppedChunksSet.Add( chunkIn.Pos );
            chunkIn.unloadQueued = true;
        }
    }

    public void SaveChunkData( Chunk chunk ) {
        loader.SaveChunk( world, chunk );
    }

    public void QueueUnload( ChunkPos chunkPos ) {
        if ( world.Zone.CanDropChunk( chunkPos ) && chunkMap.ContainsKey( chunkPos ) && !droppedChunksSet.Contains( chunkPos ) ) {
            droppedChunksSet.Add( chunkPos );
            chunkMap[chunkPos].unloadQueued = true;
        }
    }
}
