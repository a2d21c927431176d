using System;
using UnityEngine;

/// <summary>
/// Facings enum. Mostly reserved for block updates, and world gen.
/// </summary>
public static class Facing
{
    /// <summary>
    /// All possible facings. Useful for @foreach.
    /// </summary>
    public static Enum[] Values { get; } = (Enum[]) System.Enum.GetValues(typeof(Enum));

    /// <summary>
    /// Facing enum. Cast an integer to this enum to use within <see cref="Facing"/>.
    /// </summary>
    public enum Enum
    {
        /// <summary>
        /// Pointing down.
        /// </summary>
        DOWN,
        
        /// <summary>
        /// Pointing up.
        /// </summary>
        UP,
        
        /// <summary>
        /// Pointing left.
        /// </summary>
        LEFT,
        
        /// <summary>
        /// Pointing right.
        /// </summary>
        RIGHT
    }

    /// <summary>
    /// Indexed by the Facing.Enum value, so this order must match the enum's declaration order
    /// exactly; reordering either one silently breaks Offset.
    /// </summary>
    private static readonly Vector2Int[] offsets =
    {
        Vector2Int.down,
        Vector2Int.up,
        Vector2Int.left,
        Vector2Int.right
    };

    /// <summary>
    /// Get a unit <see cref="Vector2Int"/> that points in the facing direction.
    /// For example pointing <c>DOWN</c> returns <see cref="Vector2.down"/>.
    /// </summary>
    /// <param name="dir">Facing to use.</param>
    /// <returns>Unit vector.</returns>
    public static Vector2Int Offset(this Enum dir)
    {
        // An integer cast to Enum outside 0..3 throws IndexOutOfRangeException here.
        return offsets[(int) dir];
    }
}
