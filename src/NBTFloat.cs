/// <summary>
/// A Float tag holding one single-precision value, read and written through DataInput.Float and
/// DataOutput.Float. Double widens it exactly, while Long, Int, Short and Byte cast and drop the
/// fraction, so 2.7f gives 2.
/// </summary>
public class NBTFloat : NBTBaseNumber<float>
{
	public const int Flag = 32;

	public override NBTType Type => NBTType.Float;

	public NBTFloat()
	{
	}

	public NBTFloat(float value)
	{
		Value = value;
	}

	public static implicit operator NBTFloat(float value)
	{
		return new NBTFloat(value);
	}

	public override long Long => (long)Value;

	public override int Int => (int)Value;

	public override short Short => (short)Value;

	public override byte Byte => (byte)Value;

	public override double Double => Value;

	public override float Float => Value;

	public override void Read(DataInput data)
	{
		Value = data.Float();
	}

	public override void Write(DataOutput data)
	{
		data.Float(Value);
	}

	public override NBTElement Copy()
	{
		return new NBTFloat(Value);
	}
}
