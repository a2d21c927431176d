/// <summary>
/// An Int tag holding one 32-bit value, read and written through DataInput.Int and DataOutput.Int.
/// Long and Double hold it exactly, while Short and Byte keep only the low bits, so 300 reads as 44
/// from Byte.
/// </summary>
public class NBTInt : NBTBaseNumber<int>
{
	public const int Flag = 8;

	public override NBTType Type => NBTType.Int;

	public NBTInt()
	{
	}

	public NBTInt(int value)
	{
		Value = value;
	}

	public static implicit operator NBTInt(int value)
	{
		return new NBTInt(value);
	}

	public override long Long => Value;

	public override int Int => Value;

	public override short Short => (short)Value;

	public override byte Byte => (byte)Value;

	public override double Double => Value;

	public override float Float => Value;

	public override void Read(DataInput data)
	{
		Value = data.Int();
	}

	public override void Write(DataOutput data)
	{
		data.Int(Value);
	}

	public override NBTElement Copy()
	{
		return new NBTInt(Value);
	}
}
