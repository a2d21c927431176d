using System.Collections.Generic;
using AccidentalNoise;

/// <summary>
/// Base biome: a registered name, an optional colour provider, the noise it samples, and the hooks
/// the biome provider calls per block. The hooks do nothing until a subclass sets them.
/// </summary>
public abstract class Biome : Registry<Biome>.Registerable
{
	public static Registry<Biome> Registry => global::Registry<Biome>.Reg;

	public static void InitRegistry (Biome defaultBiome)
	{
		// Names known only from a save get an air biome, which places nothing.
		global::Registry<Biome>.InitReg (defaultBiome, name => new BiomeAir (name));
	}

	protected static Biome SetBiomeProperties (Biome biome, NBTCompound data)
	{
		biome.CreatePropertyReader ().Run (data);
		return biome;
	}

	protected virtual NBTReader CreatePropertyReader ()
	{
		return NBTReader.Init;
	}

	/// <summary>
	/// Null hands colour lookups on to the zone layer.
	/// </summary>
	public IColorProvider ColorProvider { get; protected set; }

	public List<DelGetNoise> noisesGlobal = new List<DelGetNoise> ();
	public List<NoiseBase> noisesTerrain = new List<NoiseBase> ();
	public List<NoiseBase> noisesCave = new List<NoiseBase> ();
	public List<NoiseBase> noisesOre = new List<NoiseBase> ();

	public DelFunctionNoise lambdaNoise = delegate { return null; };
	public DelFunctionFill lambdaFill = delegate { };
	public DelFunctionDecorate lambdaDecorate = delegate { };

	public Biome (string name)
	{
		Name = name;
	}

	public virtual void Decorate (Chunk chunk)
	{
	}

	/// <summary>
	/// The surface sits at y = 0, as in the plains and salt flats rows.
	/// </summary>
	public int GetHeightAtXPos (int x)
	{
		return 0;
	}
}
