/*
 * Combines several noise modules point by point through a binary operation left to subclasses. Get
 * folds the sources from the first onward, so there must be at least one. SetSeed either defers to
 * the base class or, with incrementSeed, gives each source its own seed offset by its index.
 * Saving writes the count, each source and the flag, and loading reads the same keys back to
 * rebuild the array.
 */
namespace AccidentalNoise
{
  /// <summary>
  /// Folds the sources left to right with Op: Op(Op(s0, s1), s2) and so on.
  /// </summary>
  public abstract class Combiner : NoiseBase
  {
    private const string COUNT = "count";
    private const string SRC = "src";
    private const string INCREMENT_SEED = "incrementseed";

    protected NoiseBase[] sources;

    private bool incrementSeed;

    protected Combiner(NoiseBase[] sources)
    {
      this.sources = sources;
    }

    protected Combiner(NoiseBase srcA, NoiseBase srcB)
      : this(srcA, srcB, false)
    {
    }

    /// <summary>
    /// With incrementSeed, SetSeed(seed) gives source i the seed seed + i, so two equal sources
    /// still differ.
    /// </summary>
    protected Combiner(NoiseBase srcA, NoiseBase srcB, bool incrementSeed)
      : this(new[] { srcA, srcB })
    {
      this.incrementSeed = incrementSeed;
    }

    protected Combiner(NBTCompound compound)
      : base(compound)
    {
      // The count is read first, then sources under the keys "src0", "src1" and so on, matching
      // WriteNBTCompound.
      sources = new NoiseBase[compound.Int(COUNT)];
      for (var i = 0; i < sources.Length; i++)
      {
        sources[i] = GetNBT(compound, SRC + i);
      }
      incrementSeed = compound.Int(INCREMENT_SEED) != 0;
    }

    protected abstract double Op(double a, double b);

    public override double Get(double x, double y)
    {
      // The first source starts the fold, so an empty array has no value to return.
      var v = sources[0].Get(x, y);
      for (var i = 1; i < sources.Length; i++)
      {
        v = Op(v, sources[i].Get(x, y));
      }
      return v;
    }

    public override void SetSeed(uint seed)
    {
      if (!incrementSeed)
      {
        base.SetSeed(seed);
        return;
      }

      // Sets Seed directly instead of calling the base, then seeds source i with seed + i: seed 5
      // gives the sources 5 and 6.
      Seed = seed;
      for (var i = 0; i < sources.Length; i++)
      {
        sources[i].SetSeed(seed + (uint)i);
      }
    }

    public override NBTCompound WriteNBTCompound(NBTCompound compound)
    {
      base.WriteNBTCompound(compound);
      compound.Int(COUNT, sources.Length);
      for (var i = 0; i < sources.Length; i++)
      {
        SetNBT(compound, sources[i], SRC + i);
      }
      // Stored as 1 or 0; loading treats any nonzero value as true.
      compound.Int(INCREMENT_SEED, incrementSeed ? 1 : 0);
      return compound;
    }

    public override NoiseBase[] GetChildren()
    {
      return sources;
    }
  }
}
