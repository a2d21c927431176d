/// <summary>
/// The desert climate's only biome; it keeps the base hooks.
/// </summary>
public class BiomeDunes : Biome
{
	public BiomeDunes (string name) : base (name)
	{
	}
}
