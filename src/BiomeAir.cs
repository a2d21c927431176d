/// <summary>
/// The registry default: it places no blocks and has no colours of its own.
/// </summary>
public class BiomeAir : Biome
{
	public BiomeAir (string name) : base (name)
	{
	}
}
