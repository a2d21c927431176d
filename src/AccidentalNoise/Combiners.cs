/*
 * Defines point-wise operators that each turn two noise values into one by overriding Op on
 * Combiner. Every class forwards its four constructors (a source array, two sources, two sources
 * with a seed flag, or an NBTCompound) to its base unchanged. How the sources are evaluated and
 * fed to Op is left to Combiner. Avg instead extends Add and rescales the inherited Get result by
 * the number of sources.
 */
namespace AccidentalNoise
{
  public class Add : Combiner
  {
    public Add(NoiseBase[] sources) : base(sources)
    {
    }

    public Add(NoiseBase srcA, NoiseBase srcB)
      : base(srcA, srcB)
    {
    }

    public Add(NoiseBase srcA, NoiseBase srcB, bool incrementSeed)
      : base(srcA, srcB, incrementSeed)
    {
    }

    public Add(NBTCompound compound)
      : base(compound)
    {
    }

    protected override double Op(double a, double b)
    {
      return a + b;
    }
  }

  public class Sub : Combiner
  {
    public Sub(NoiseBase[] sources) : base(sources)
    {
    }

    public Sub(NoiseBase srcA, NoiseBase srcB)
      : base(srcA, srcB)
    {
    }

    public Sub(NoiseBase srcA, NoiseBase srcB, bool incrementSeed)
      : base(srcA, srcB, incrementSeed)
    {
    }

    public Sub(NBTCompound compound)
      : base(compound)
    {
    }

    protected override double Op(double a, double b)
    {
      // Not symmetric: a is the left operand, so swapping the sources flips the sign, e.g. Op(3,
      // 1) is 2 but Op(1, 3) is -2.
      return a - b;
    }
  }

  public class Mul : Combiner
  {
    public Mul(NoiseBase[] sources)
      : base(sources)
    {
    }

    public Mul(NoiseBase srcA, NoiseBase srcB)
      : base(srcA, srcB)
    {
    }

    public Mul(NoiseBase srcA, NoiseBase srcB, bool incrementSeed)
      : base(srcA, srcB, incrementSeed)
    {
    }

    public Mul(NBTCompound compound)
      : base(compound)
    {
    }

    protected override double Op(double a, double b)
    {
      return a*b;
    }
  }

  public class Div : Combiner
  {
    public Div(NoiseBase[] sources) : base(sources)
    {
    }

    public Div(NoiseBase srcA, NoiseBase srcB)
      : base(srcA, srcB)
    {
    }

    public Div(NoiseBase srcA, NoiseBase srcB, bool incrementSeed)
      : base(srcA, srcB, incrementSeed)
    {
    }

    public Div(NBTCompound compound)
      : base(compound)
    {
    }

    protected override double Op(double a, double b)
    {
      // Double division does not throw on a zero divisor: Op(1, 0) gives positive infinity and
      // Op(0, 0) gives NaN.
      return a/b;
    }
  }

  public class Min : Combiner
  {
    public Min(NoiseBase[] sources) : base(sources)
    {
    }

    public Min(NoiseBase srcA, NoiseBase srcB)
      : base(srcA, srcB)
    {
    }

    public Min(NoiseBase srcA, NoiseBase srcB, bool incrementSeed)
      : base(srcA, srcB, incrementSeed)
    {
    }

    public Min(NBTCompound compound)
      : base(compound)
    {
    }

    protected override double Op(double a, double b)
    {
      // With a NaN in a the comparison is false and b is returned, so the result depends on
      // operand order when NaN is present.
      return a < b ? a : b;
    }
  }

  public class Max : Combiner
  {
    public Max(NoiseBase[] sources) : base(sources)
    {
    }

    public Max(NoiseBase srcA, NoiseBase srcB)
      : base(srcA, srcB)
    {
    }

    public Max(NoiseBase srcA, NoiseBase srcB, bool incrementSeed)
      : base(srcA, srcB, incrementSeed)
    {
    }

    public Max(NBTCompound compound)
      : base(compound)
    {
    }

    protected override double Op(double a, double b)
    {
      // Mirrors Min: a NaN in a makes the comparison false, so b is returned.
      return a > b ? a : b;
    }
  }

  public class Avg : Add
  {
    public Avg(NoiseBase[] sources) : base(sources)
    {
    }

    public Avg(NoiseBase srcA, NoiseBase srcB)
      : base(srcA, srcB)
    {
    }

    public Avg(NoiseBase srcA, NoiseBase srcB, bool incrementSeed)
      : base(srcA, srcB, incrementSeed)
    {
    }

    public Avg(NBTCompound compound)
      : base(compound)
    {
    }

    public override double Get(double x, double y)
    {
      // Divides by the array length as an int promoted to double; with two sources summing to 1.2
      // this returns 0.6, and an empty array yields infinity or NaN.
      return base.Get(x, y)/sources.Length;
    }
  }

  public class Overlay : Combiner
  {
    public Overlay(NoiseBase[] sources) : base(sources)
    {
    }

    public Overlay(NoiseBase srcA, NoiseBase srcB)
      : base(srcA, srcB)
    {
    }

    public Overlay(NoiseBase srcA, NoiseBase srcB, bool incrementSeed)
      : base(srcA, srcB, incrementSeed)
    {
    }

    public Overlay(NBTCompound compound)
      : base(compound)
    {
    }

    protected override double Op(double a, double b)
    {
      // Both inputs are clamped to [0, 1] first, so out-of-range noise saturates instead of
      // pushing the blend outside that range.
      a = a > 1 ? 1 : a < 0 ? 0 : a;
      b = b > 1 ? 1 : b < 0 ? 0 : b;

      // Multiplies for a up to 0.5 and screens above it; both branches give b at a = 0.5, so the
      // curve is continuous. Example: a = 0.25, b = 0.5 gives 0.25; a = 0.75, b = 0.5 gives 1 -
      // 0.5*0.5 = 0.75.
      return (a > 0.5) ? 1 - (1 - 2*(a - 0.5))*(1 - b) : 2*a*b;
    }
  }

  public class MulAboveZero : Combiner
  {
    public MulAboveZero(NoiseBase[] sources) : base(sources)
    {
    }

    public MulAboveZero(NoiseBase srcA, NoiseBase srcB)
      : base(srcA, srcB)
    {
    }

    public MulAboveZero(NoiseBase srcA, NoiseBase srcB, bool incrementSeed)
      : base(srcA, srcB, incrementSeed)
    {
    }

    public MulAboveZero(NBTCompound compound)
      : base(compound)
    {
    }

    protected override double Op(double a, double b)
    {
      // Both values must be strictly positive, so a zero or negative input masks the result to 0:
      // Op(0.5, 0.4) is 0.2 but Op(0.5, -0.2) is 0.
      return (a > 0 && b > 0) ? a*b : 0;
    }
  }
}
