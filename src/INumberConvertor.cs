/// <summary>
/// Exposes one value read as long, int, short, byte, double or float.
/// </summary>
public interface INumberConvertor
{
	long Long { get; }
	int Int { get; }
	short Short { get; }
	byte Byte { get; }
	double Double { get; }
	float Float { get; }
}
