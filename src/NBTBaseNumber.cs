public abstract class NBTBaseNumber<T> : NBTNumber
{
	public T Value { get; set; }

	/// <summary>
	/// Equal when the other tag is of the same kind and holds the same value.
	/// </summary>
	public override bool Equals(object obj)
	{
		return obj is NBTBaseNumber<T> other && Value.Equals(other.Value);
	}

	public override int GetHashCode()
	{
		return Value.GetHashCode();
	}
}
