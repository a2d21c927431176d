namespace DedicatedServer;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Assets.Scripts.Network.Client;

/// <summary>
/// Per-connection state for one player: socket, receive buffers, position and what the server has
/// sent it.
/// </summary>
public class ConnectedPlayer
{
    // The ID of the CockroachPlayer in the DB
    public Guid? PlayerId { get; set; }

    // The position of the player as sent from the Client
    public MultiplayerState? LastKnownState { get; set; }

    /// <summary>
    /// Reads as (0, 0) until the first state arrives from the client.
    /// </summary>
    public BlockPos CurrentPos =>
        new(LastKnownState?.XPosition ?? 0f,
            LastKnownState?.YPosition ?? 0f);

    // The last time this player sent anything
    public long lastHeardFrom;

    // The socket this player represents
    public Socket? Socket { get; set; }

    // The name of the player
    public string UserName { get; set; } = null!;

    // What the player was up to last
    public BlockPos LastUpdatePosition = new(0, -99999);

    // Which chunks have been sent to the player
    public List<ChunkPos> LoadedChunks = new();

    // Which entities the server has told the player about
    public List<Guid> KnowsAbout = new();

    // Which entities the player currently knows about
    public List<Guid> KnownEntities = new();

    // The size of the buffer used for incoming socket data
    public const int BufferSize = 2048;

    // Where we store chunks actually sent by the client and any accumulations
    public byte[] SocketBuffer = new byte[BufferSize];
    public byte[] WorkingBuffer = Array.Empty<byte>();

    /// <summary>
    /// Snapshot the position so the next chunk diff measures movement from here.
    /// </summary>
    internal void UpdateLastPosition()
    {
        LastUpdatePosition = CurrentPos;
    }
}
