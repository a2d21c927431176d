/*
 * Holds one named field of a block's 32-bit metadata. A value in [low, high] is stored as value
 * minus low, in Bits bits starting at Shift, and both reads and writes are clamped to that range.
 */
using UnityEngine;

public class BlockProperty
{
	int low = 0, high = 0;

	public string Name { get; }
	public int Shift { get; }
	public int Bits { get; }
	public uint Mask { get; }
    public bool Real { get; }

	public BlockProperty(string name, bool real, int shift, int bits) : this (name, real, shift, 0, HighestValueForNumBits(bits)) {
	}

	public BlockProperty(string name, bool real, int shift, int low, int high) {
		Name = name;
		Shift = Mathf.Clamp(shift, 0, 31);
        Real = real;

        int range = (high - low)+1;
		this.low = low;
		this.high = high;

		// Bits is the ceiling of log2 of the range: low 0 and high 3 give range 4 and 2 bits, and
		// at shift 3 the mask is binary 11000.
		Bits = Mathf.CeilToInt(Mathf.Log(range, 2f));
		Bits = Mathf.Clamp(Bits, 0, 32);

		Mask = ~(uint.MaxValue << Bits) << Shift;
	}

	public int Get(uint raw) {
		return Clamp((int)((raw & Mask) >> Shift) + low);
    }

	public bool GetBool(uint raw) => Get(raw) != 0;

	public uint Set(bool data) => Set(data ? 1 : 0);

	public uint Set(int data) {
		return (uint)(Clamp(data) - low << Shift & Mask);
	}

	public void Set(ref uint raw, int data) {
		raw = raw & ~Mask | Set(data);
	}

	public void Set(ref uint raw, bool data) {
		raw = raw & ~Mask | Set (data ? 1 : 0);
	}

	public int Clamp(int data) {
		return Mathf.Clamp(data, low, high);
	}

	public static int HighestValueForNumBits(int bits) => (1 << bits)-1;
}
