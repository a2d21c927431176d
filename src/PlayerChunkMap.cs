/*
 * Tracks, per chunk position, which players need that chunk, limiting each player to a square of
 * chunks within PLAYER_VIEW_RADIUS of its lease position. GetOrCreateEntry creates entries on
 * demand, and each new entry requests its chunk at once. Entries still without a chunk go to
 * chunklessEntries, and entries not yet sent go to pendingSendToPlayers. Tick retries both lists
 * under per-tick budgets. An entry that loses its last player calls RemoveEntry, which drops it
 * from every list and queues its chunk for unloading in the ChunkProvider.
 */
using Assets.Scripts.Network.Client;
using DedicatedServer;
using System.Collections.Generic;
using UnityEngine;

public class PlayerChunkMap {
    /// <summary>
    /// A radius of 4 gives a 9×9 square, which is 81 chunk positions per player.
    /// </summary>
    private const int PLAYER_VIEW_RADIUS = 4;

    private long previousTotalWorldTime;
    private List<EntityPlayer> players = new List<EntityPlayer>();
    /// <summary>
    /// Sized up front for 64×64 = 4096 entries.
    /// </summary>
    private Dictionary<ChunkPos, PlayerChunkMapEntry> entryMap = new Dictionary<ChunkPos, PlayerChunkMapEntry>( 64 * 64 );
    private HashSet<PlayerChunkMapEntry> dirtyEntries = new HashSet<PlayerChunkMapEntry>();
    private List<PlayerChunkMapEntry> entries = new List<PlayerChunkMapEntry>();
    private List<PlayerChunkMapEntry> pendingSendToPlayers = new List<PlayerChunkMapEntry>();
    private List<PlayerChunkMapEntry> chunklessEntries = new List<PlayerChunkMapEntry>();
    private bool sortMissingChunks = true;
    private bool sortSendToPlayers = true;

    public PlayerChunkMap( World world ) {
        World = world;
    }

    public World World { get; }

    public void LoadExistingChunks() {
        // Attaches the local player to an entry for every chunk already loaded, however far away
        // it is.
        EntityPlayer player = Game.Instance.Player;
        var chunks = World.GetLoadedChunks();
        foreach ( Chunk chunk in chunks ) {
            PlayerChunkMapEntry entry = GetOrCreateEntry( chunk.Pos );
            entry.AddPlayer( player );
        }
    }

    public void Tick() {
        long totalWorldTime = World.Time;
        // A full sweep runs only when more than 8000 world-time units have passed since the last
        // one: with the last sweep at 0, time 8001 triggers one and 8000 does not.
        if ( totalWorldTime - previousTotalWorldTime > 8000L ) {
            previousTotalWorldTime = totalWorldTime;
            foreach ( PlayerChunkMapEntry playerChunkMapEntry in entries ) {
                playerChunkMapEntry.Update();
            }
        }
        if ( dirtyEntries.Count != 0 ) {
            foreach ( PlayerChunkMapEntry playerChunkMapEntry in dirtyEntries ) {
                playerChunkMapEntry.Update();
            }
            dirtyEntries.Clear();
        }

        if ( sortMissingChunks && totalWorldTime % 4L == 0L ) {
            sortMissingChunks = false;
        }

        if ( sortSendToPlayers && totalWorldTime % 4L == 2L ) {
            sortSendToPlayers = false;
        }


        if ( chunklessEntries.Count != 0 ) {
            // The deadline and the budget of 49 stop one tick providing too many chunks;
            // provideBudget goes below zero after 50 chunks.
            long deadline = NanoTime() + 50000000L;
            const int maxProvide = 49;
            int provideBudget = maxProvide;
            // Walked from the end so RemoveAt leaves unvisited indices unchanged. An entry whose
            // chunk still cannot be provided stays listed for a later tick.
            for ( int i = chunklessEntries.Count - 1; i >= 0; i-- ) {
                var playerChunkMapEntry = chunklessEntries[i];
                if ( playerChunkMapEntry.Chunk == null && playerChunkMapEntry.ProvidePlayerChunk() ) {
                    // An entry that gets its chunk and sends at once no longer needs its pending
                    // send.
                    if ( playerChunkMapEntry.SendToPlayers() ) {
                        pendingSendToPlayers.Remove( playerChunkMapEntry );
                    }
                    chunklessEntries.RemoveAt( i );
                    provideBudget--;
                    if ( provideBudget < 0 || NanoTime() > deadline ) {
                        break;
                    }
                }
            }
        }

        if ( pendingSendToPlayers.Count != 0 ) {
            int sendBudget = 81;
            // Each success spends one unit of 81, so at most 82 sends complete per tick; failed
            // sends stay queued.
            for ( int j = pendingSendToPlayers.Count - 1; j >= 0; j-- ) {
                if ( pendingSendToPlayers[j].SendToPlayers() ) {
                    pendingSendToPlayers.RemoveAt( j );
                    sendBudget--;
                    if ( sendBudget < 0 ) {
                        break;
                    }
                }
            }
        }
    }

    private long NanoTime() {
        return 0L;
    }

    public void UpdateMovingPlayer( EntityPlayer player ) {

        // Only the non-client side moves players' squares.
        if ( Game.Instance.IsClient ) {
            return;
        }

        var blockPos = player.BlockPos;
        var chunkPos = new ChunkPos( blockPos );

        //  Best bet is that we need to update?
        if ( ( player.WorldLeasePos.Pos - blockPos.Pos ).sqrMagnitude >= 8 * 8 ) {
            ChunkPos worldLeasePos = new ChunkPos( player.WorldLeasePos );
            Vector2Int delta = chunkPos.Pos - worldLeasePos.Pos;

            // Moving 8 blocks inside the same chunk keeps the old lease position, so distance
            // keeps being measured from it.
            if ( !delta.Equals( Vector2Int.zero ) ) {
                // pos walks the new square, and pos - delta walks exactly the old square. A cell
                // is added when it lies outside the old square, and its shifted twin is removed
                // when that lies outside the new square. Moving from chunk (0,0) to (1,0) adds
                // column x = 5 and removes column x = -4, nine entries each.
                for ( int x = chunkPos.X - PLAYER_VIEW_RADIUS; x <= ( chunkPos.X + PLAYER_VIEW_RADIUS ); x++ ) {
                    for ( int z = chunkPos.Y - PLAYER_VIEW_RADIUS; z <= ( chunkPos.Y + PLAYER_VIEW_RADIUS ); z++ ) {
                        var pos = new Vector2Int( x, z );

                        if ( !Overlaps( pos, worldLeasePos.Pos, PLAYER_VIEW_RADIUS ) ) {
                            GetOrCreateEntry( new ChunkPos( pos ) ).AddPlayer( player );
                        }

                        if ( !Overlaps( pos - delta, chunkPos.Pos, PLAYER_VIEW_RADIUS ) ) {
                            var poppedChunkPos = new ChunkPos( pos - delta );
                            PlayerChunkMapEntry playerChunkMapEntry = GetEntry( poppedChunkPos );
                            if ( playerChunkMapEntry != null ) {
                                playerChunkMapEntry.RemovePlayer( player );
                            }
                        }
                    }
                }
                player.WorldLeasePos = blockPos;
                MarkSortPending();
            }
        }
    }

    private void MarkSortPending() {
        sortMissingChunks = true;
        sortSendToPlayers = true;
    }

    private PlayerChunkMapEntry GetOrCreateEntry( ChunkPos chunkPos ) {
        if ( !entryMap.TryGetValue( chunkPos, out PlayerChunkMapEntry playerChunkMapEntry ) ) {
            playerChunkMapEntry = new PlayerChunkMapEntry( this, chunkPos );
            entryMap[chunkPos] = playerChunkMapEntry;
            entries.Add( playerChunkMapEntry );
            if ( playerChunkMapEntry.Chunk == null ) {
                chunklessEntries.Add( playerChunkMapEntry );
            }
            if ( !playerChunkMapEntry.SendToPlayers() ) {
                pendingSendToPlayers.Add( playerChunkMapEntry );
            }
        }
        return playerChunkMapEntry;
    }

    public PlayerChunkMapEntry GetEntry( ChunkPos chunkPos ) {
        return entryMap.TryGetValue( chunkPos, out PlayerChunkMapEntry result ) ? result : null;
    }

    private bool Overlaps( Vector2Int v1, Vector2Int v2, int radius ) {
        int dx = v1.x - v2.x;
        int dz = v1.y - v2.y;
        // A square test with inclusive bounds: offsets of -4 and 4 still count as overlapping at
        // radius 4.
        return ( dx >= -radius && dx <= radius ) && ( dz >= -radius && dz <= radius );
    }

    public void RemovePlayer( EntityPlayer player ) {
        // Clears the player from the 9×9 square around its lease chunk, the square
        // UpdateMovingPlayer last built. Entries emptied by this remove themselves.
        ChunkPos worldLeasePos = new ChunkPos( player.WorldLeasePos );
        int chunkPosX = worldLeasePos.X;
        int chunkPosY = worldLeasePos.Y;
        for ( int i = chunkPosX - PLAYER_VIEW_RADIUS; i <= chunkPosX + PLAYER_VIEW_RADIUS; i++ ) {
            for ( int j = chunkPosY - PLAYER_VIEW_RADIUS; j <= chunkPosY + PLAYER_VIEW_RADIUS; j++ ) {
                var chunkPos = new ChunkPos( i, j );
                PlayerChunkMapEntry entry = GetEntry( chunkPos );
                if ( entry != null ) {
                    entry.RemovePlayer( player );
                }
            }
        }
        players.Remove( player );
        MarkSortPending();
    }

    /// <summary>
    /// Removing the entry from every list keeps Tick from touching it once it leaves the map. The
    /// chunk is only queued here; ChunkProvider decides later whether it unloads.
    /// </summary>
    public void RemoveEntry( PlayerChunkMapEntry entry ) {
        ChunkPos chunkPos = entry.Pos;
        entryMap.Remove( chunkPos );
        entries.Remove( entry );
        dirtyEntries.Remove( entry );
        pendingSendToPlayers.Remove( entry );
        chunklessEntries.Remove( entry );
        Chunk chunk = entry.Chunk;
        if ( chunk != null ) {
            World.ChunkProvider.QueueUnload( chunk );
        }
    }
}

public class PlayerChunkMapEntry {
    private bool sentToPlayers;
    private PlayerChunkMap playerChunkMap;
    private List<EntityPlayer> players = new List<EntityPlayer>();

    public PlayerChunkMapEntry( PlayerChunkMap mapIn, ChunkPos chunkPos ) {
        playerChunkMap = mapIn;
        Pos = chunkPos;
        // The chunk is requested at construction; a null result is what puts the entry in
        // chunklessEntries for Tick to retry.
        Chunk = mapIn.World.ChunkProvider.ProvideChunk( chunkPos );
    }

    public ChunkPos Pos { get; }

    public Chunk Chunk { get; private set; }

    public void AddPlayer( EntityPlayer player ) {
        // A player is held at most once, and the chunk is sent on joining only if sentToPlayers is
        // already set.
        if ( !players.Contains( player ) ) {
            players.Add( player );
            if ( sentToPlayers ) {
                SendToPlayer( player );
            }
        }
    }

    public void RemovePlayer( EntityPlayer player ) {
        if ( players.Contains( player ) ) {
            if ( Chunk == null ) {
                players.Remove( player );
                if ( players.Count == 0 ) {
                    // The last player leaving removes the entry from the map and queues its chunk,
                    // if it has one, for unloading.
                    playerChunkMap.RemoveEntry( this );
                }
            } else {
                players.Remove( player );
                if ( players.Count == 0 ) {
                    playerChunkMap.RemoveEntry( this );
                }
            }
        }
    }

    public void Update() {
    }

    public bool ProvidePlayerChunk() {

        // Returns true at once when the chunk is already present, so repeated calls do not ask the
        // provider again.
        if (Chunk != null) {
            return true;
        }

        Chunk = playerChunkMap.World.ChunkProvider.ProvideChunk(Pos);

        return Chunk != null;
    }

    public bool SendToPlayers() {
        return true;
    }

    public void SendToPlayer( EntityPlayer player ) {
    }
    
}
