// Stand-in for the outside PCGSharp library: a permuted congruential generator (PCG-XSH-RR, 64-bit state,
// 32-bit output) with only the members the game calls.
namespace PCGSharp
{
	public class PcgExtended
	{
		const ulong Multiplier = 6364136223846793005UL;
		const ulong Increment = 1442695040888963407UL;
		ulong state;

		public PcgExtended(ulong seed)
		{
			state = 0;
			NextUInt();
			state += seed;
			NextUInt();
		}

		uint NextUInt()
		{
			ulong old = state;
			state = old * Multiplier + Increment;
			uint xorshifted = (uint)(((old >> 18) ^ old) >> 27);
			int rot = (int)(old >> 59);
			return (xorshifted >> rot) | (xorshifted << (-rot & 31));
		}

		/// <summary>Uniform in [min, max).</summary>
		public float Range(float min, float max)
		{
			float f = (NextUInt() >> 8) * (1f / (1 << 24));
			return min + f * (max - min);
		}
	}
}
