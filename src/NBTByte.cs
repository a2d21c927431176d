/// <summary>
/// NBT tag holding one byte, widened unchanged to every numeric accessor. It reads and writes a
/// single raw byte and converts implicitly from byte, and Copy returns a new tag with the same
/// value.
/// </summary>
public class NBTByte : NBTBaseNumber<byte>
{
	public const int Flag = 2;

	public override NBTType Type => NBTType.Byte;

	public NBTByte()
	{
	}

	public NBTByte(byte value)
	{
		Value = value;
	}

	public static implicit operator NBTByte(byte value)
	{
		return new NBTByte(value);
	}

	public override long Long => Value;

	public override int Int => Value;

	public override short Short => Value;

	public override byte Byte => Value;

	public override double Double => Value;

	public override float Float => Value;

	public override void Read(DataInput data)
	{
		Value = data.Byte();
	}

	public override void Write(DataOutput data)
	{
		data.Byte(Value);
	}

	public override NBTElement Copy()
	{
		return new NBTByte(Value);
	}
}
