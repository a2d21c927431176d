/// <summary>
/// Any numeric tag, read as whichever width the caller wants.
/// </summary>
public abstract class NBTNumber : NBTElement, INumberConvertor
{
	public abstract long Long { get; }

	public abstract int Int { get; }

	public abstract short Short { get; }

	public abstract byte Byte { get; }

	public abstract double Double { get; }

	public abstract float Float { get; }
}
