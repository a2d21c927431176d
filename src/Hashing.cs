using UnityEngine;

/// <summary>
/// Hashing algorithms class.
/// </summary>
public static class Hashing
{
    /// <summary>
    /// Hash this <c>uint</c>.
    /// </summary>
    public static uint Hash(uint a)
    {
        // All arithmetic wraps modulo 2^32 because uint is unchecked by default, so overflow here
        // is part of the mixing.
        a = a + 0x7ed55d16 + (a << 12);
        a = (a ^ 0xc761c23c ^ (a >> 19));
        a = a + 0x165667b1 + (a << 5);
        // Operator precedence makes this (a + constant) ^ (a << 9), not an addition of the shifted
        // value.
        a = a + 0xd3a2646c ^ (a << 9);
        a = a + 0xfd7046c5 + (a << 3);
        a = a ^ 0xB55A4F09 ^ (a >> 16);
        return a;
    }
}
