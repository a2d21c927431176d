/// <summary>
/// Exposes a World and decides whether a chunk position may be dropped.
/// </summary>
public interface IWorldProvider
{
    World World { get; }
    bool CanDropChunk(ChunkPos chunkPos);
}
