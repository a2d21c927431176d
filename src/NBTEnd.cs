/// <summary>
/// Marks the end of a compound; it has no payload.
/// </summary>
public class NBTEnd : NBTElement
{
	public const int Flag = 1;

	public override NBTType Type => NBTType.End;

	public override void Read(DataInput data)
	{
	}

	public override void Write(DataOutput data)
	{
	}

	public override NBTElement Copy()
	{
		return new NBTEnd();
	}
}
