/// <summary>
/// Takes a chunk and returns the generated Chunk.
/// </summary>
public interface IChunkGenerator
{
	Chunk GenerateChunk(Chunk chunk);
}
