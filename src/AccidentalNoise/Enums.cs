/*
 * Noise basis and interpolation kinds, plus delegates mapping one or two doubles to a double.
 */
namespace AccidentalNoise
{
	public enum BasisTypes
	{
		VALUE,
		GRADIENT,
		GRADVAL,
		SIMPLEX,
		WHITE
	}

	public delegate double DoubleToDouble(double v);

	public enum InterpTypes
	{
		NONE,
		LINEAR,
		CUBIC,
		QUINTIC
	}

	public delegate double TwoDoublesToDouble(double v, double n);
}
