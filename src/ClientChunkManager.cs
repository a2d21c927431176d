/*
 * Spreads chunk meshing over frames. Each UpdateChunks call first meshes the chunks queued for
 * immediate remeshing. It then meshes at most one dirty chunk per player, the one nearest a point
 * half a velocity ahead of that player. Clients use the local player; a hosting server makes one
 * pick for each connected player whose last state is known.
 */
using Assets.Scripts.Network.Client;
using Assets.Scripts.Network.Server;
using System.Collections.Generic;
using UnityEngine;


public static class ClientChunkManager {
    /// <summary>
    /// Keyed by chunk position, so a chunk queued twice before the next update is meshed once.
    /// </summary>
    private static Dictionary<ChunkPos, Chunk> ImmediateMeshQueue = new Dictionary<ChunkPos, Chunk>();
    private static GameObject chunksObject;

    public static void InvalidateAllChunkMeshes( World world ) {
        world.GetLoadedChunks().ForEach( chunk => { chunk.Dirty = true; } );
    }

    public static void UpdateChunks( World world ) {
        //  Mesh chunks marked for immediate meshing
        ProcessRemeshImmediateQueue();

        if ( Game.Instance.IsServer == false ) {
            //  Client local
            EntityPlayer localPlayer = Game.Instance.Player;
            Vector2 playerPosition = localPlayer.Position;
            // Moves the search point toward where the player is heading: at position (10, 0) with
            // velocity (4, 0), the search point is (12, 0).
            playerPosition += localPlayer.Velocity * 0.5f;

            MeshClosestChunk( world, playerPosition );
        } else {
            //  Server Host Local
            lock ( Server.Instance.Players ) {
                foreach ( DedicatedServer.ConnectedPlayer connectedPlayer in Server.Instance.Players.Values ) {
                    if ( connectedPlayer?.LastKnownState != null ) {
                        MultiplayerState state = connectedPlayer.LastKnownState;
                        Vector2 playerPosition = state.Position;
                        playerPosition += new Vector2( state.XVelocity, state.YVelocity ) * 0.5f;

                        MeshClosestChunk( world, playerPosition );
                    }
                }
            }
        }
    }

    private static void MeshClosestChunk( World world, Vector2 playerPos ) {
        Chunk closestDirtyChunk = null;
        float closestDistance = float.MaxValue;
        Vector2 chunkOffset = new Vector2( 8f, 8f );

        // Compares squared distances, which rank chunks the same as true distances without a
        // square root. The strict less-than keeps the first chunk found on a tie.
        foreach ( Chunk chunk in world.GetLoadedChunks() ) {
            //  Find the nearest dirty chunk
            //  NOTE: Should we collect all the nearest dirty chunks and then pick?
            if ( chunk.Dirty ) {
                Vector2 distance = chunk.BlockPos.Pos + chunkOffset - playerPos;
                float dist = distance.sqrMagnitude;
                if ( dist < closestDistance ) {
                    closestDirtyChunk = chunk;
                    closestDistance = dist;
                }
            }
        }
        //  Mesh dirty chunk near player
        closestDirtyChunk?.Mesh();
    }

    public static void AddChunkToRemeshImmediateQueue( Chunk chunk ) {
        ImmediateMeshQueue[chunk.Pos] = chunk;
    }

    private static void ProcessRemeshImmediateQueue() {
        foreach ( Chunk chunk in ImmediateMeshQueue.Values ) {
            // A queued chunk no longer marked Dirty is skipped, and the queue is emptied either
            // way.
            if ( chunk.Dirty ) {
                chunk.Mesh();
            }
        }
        ImmediateMeshQueue.Clear();
    }

    public static GameObject ChunksObject => Game.GameObjects.ChunkMeshes;

    public static void ResetChunks( World world ) {
        var chunks = world.GetLoadedChunks();
        foreach ( Chunk chunk in chunks ) {
            chunk.RemoveMesh();
        }
        if ( chunksObject != null ) {
            GameObject.Destroy( chunksObject, 0.0f );
        }


        chunksObject = null;
    }

    public static void MeshAllChunks( World world, bool force = true ) {
        // Every loaded chunk's mesh is removed first, so with force false only chunks still marked
        // Dirty get a new mesh.
        ResetChunks( world );

        var chunks = world.GetLoadedChunks();
        foreach ( Chunk chunk in chunks ) {
            if (force || chunk.Dirty ) {
                chunk.Mesh();
            }
        }
    }
}
