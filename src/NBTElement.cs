/// <summary>
/// Base of every tag. A tag holds only its payload; names live in the compound that holds it, so
/// the same class reads and writes list entries and named entries alike.
/// </summary>
public abstract class NBTElement
{
	public abstract NBTType Type { get; }

	public abstract void Read(DataInput data);

	public abstract void Write(DataOutput data);

	public abstract NBTElement Copy();
}
