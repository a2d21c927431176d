/// <summary>
/// Seed kinds: Max is 0, then Zone 1 through TerrainGradient 5.
/// </summary>
public enum SeedType
{
	Max = 0,
	Zone,
	Chunk,
	ChunkB,
	TerrainGeneration,
	TerrainGradient
}
