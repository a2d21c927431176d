/// <summary>
/// Looks up the biome at a block, or the surface biome at x.
/// </summary>
public interface IBiomeProvider
{
	Biome GetBiome(BlockPos blockPos);

	Biome GetSurfaceBiome(int x);
}
