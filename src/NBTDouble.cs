/// <summary>
/// A Double tag holding one 64-bit value, read and written through DataInput.Double and
/// DataOutput.Double. The integer views cast the double and drop the fraction, so 3.9 reads as 3
/// from Int, and Float rounds to single precision.
/// </summary>
public class NBTDouble : NBTBaseNumber<double>
{
	public const int Flag = 64;

	public override NBTType Type => NBTType.Double;

	public NBTDouble()
	{
	}

	public NBTDouble(double value)
	{
		Value = value;
	}

	public static implicit operator NBTDouble(double value)
	{
		return new NBTDouble(value);
	}

	public override long Long => (long)Value;

	public override int Int => (int)Value;

	public override short Short => (short)Value;

	public override byte Byte => (byte)Value;

	public override double Double => Value;

	public override float Float => (float)Value;

	public override void Read(DataInput data)
	{
		Value = data.Double();
	}

	public override void Write(DataOutput data)
	{
		data.Double(Value);
	}

	public override NBTElement Copy()
	{
		return new NBTDouble(Value);
	}
}
