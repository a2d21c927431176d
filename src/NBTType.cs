/// <summary>
/// NBT tag ids in order, from End 0 to LongArray 12; Unknown is 99.
/// </summary>
public enum NBTType : byte
{
	End,
	Byte,
	Short,
	Int,
	Long,
	Float,
	Double,
	ByteArray,
	String,
	List,
	Compound,
	IntArray,
	LongArray,
	Unknown = 99
}
