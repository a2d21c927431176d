/*
 * Chunk store keyed by ChunkPos: looks up loaded chunks, provides, adds and updates them from NBT,
 * ticks, and queues unloads by chunk or position.
 */
using System.Collections.Generic;

public interface IChunkProvider
{
	Chunk GetLoadedChunk(ChunkPos pos);
	Chunk ProvideChunk(ChunkPos pos);
	bool IsChunkLoaded(ChunkPos pos);
	bool IsChunkGenerated(ChunkPos pos);
	List<Chunk> GetLoadedChunks();
	void QueueUnload(Chunk chunkIn);
	void AddChunk(ChunkPos pos, Chunk chunk);
	void UpdateChunk(ChunkPos chunkPos, NBTCompound chunk);
	void Tick();
	void QueueUnload(ChunkPos chunkPos);
}
