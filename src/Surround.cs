using System;
using UnityEngine;

/// <summary>
/// Surround enum. Asserting tiles around a block position if needed. 
/// </summary>
public static class Surround
{
    /// <summary>
    /// Any possible Surround value, useful for @foreaching.
    /// </summary>
    public static Enum[] Values { get; } = (Enum[]) System.Enum.GetValues(typeof(Enum));

    /// <summary>
    /// Axis a surround value moves along.
    /// </summary>
    public enum Axis
    {
        /// <summary>
        /// Axis.X means the value moves only horizontally and Y only vertically; _ marks the
        /// diagonals, which move on both axes.
        /// </summary>
        X,
        Y,
        _
    }
    
    /// <summary>
    /// All possible Surround values. Sorted named by [x][y].
    ///
    /// (Meaning: The first letter is the x offset, and the second letter is the y offset from some location).
    /// </summary>
    public enum Enum
    {
        // XY
        
        LU, // < ^
        /// <summary>
        /// The comment arrows show each value's x and y direction; the three arrays below are
        /// indexed by this order.
        /// </summary>
        UU, // ^
        RU, // ^ >
        LL, // <
        RR, //  >
        LD, // < v
        DD, // v
        RD, //  v>
    }

    /// <summary>
    /// Indexed by the Enum value; the row order LU, UU, RU, LL, RR, LD, DD, RD must match the enum
    /// declaration exactly.
    /// </summary>
    private static readonly Vector2Int[] offsets =
    {
        new Vector2Int(-1, 1),
        Vector2Int.up,
        new Vector2Int(1, 1),

        Vector2Int.left,
        Vector2Int.right,

        new Vector2Int(-1, -1),
        Vector2Int.down,
        new Vector2Int(1, -1)
    };

    /// <summary>
    /// Parallel to offsets: axis is X or Y only where the other offset component is zero.
    /// </summary>
    private static readonly Axis[] axes =
    {
        Axis._,
        Axis.Y,
        Axis._,

        Axis.X,
        Axis.X,

        Axis._,
        Axis.Y,
        Axis._
    };

    /// <summary>
    /// A list of opposite enums.
    /// </summary>
    public static Enum[] oppositeMap =
    {
        Enum.RD,
        
        Enum.DD,
        Enum.LD,
        
        Enum.RR,

        Enum.LL,
        
        Enum.RU,
        
        Enum.UU,
        Enum.LU
    };

    /// <summary>
    /// Get a unit <see cref="Vector2Int"/> that points in the facing direction.
    /// For example pointing <c>DOWN</c> returns <see cref="Vector2.down"/>.
    /// </summary>
    /// <param name="dir">Facing to use.</param>
    /// <returns>Unit vector.</returns>
    public static Vector2Int Offset(this Enum dir)
    {
        // An integer cast to Enum outside 0..7 throws IndexOutOfRangeException here.
        return offsets[(int) dir];
    }

    /// <summary>
    /// Get the axis of the facing - like which axis it moves along.
    /// </summary>
    /// <param name="dir">Facing to get axis from.</param>
    public static Axis GetAxis(this Enum dir)
    {
        // Diagonals return Axis._, so callers must handle that case as well as X and Y.
        return axes[(int) dir];
    }

    /// <summary>
    /// Gets the opposite facing based on <paramref name="dir"/><br/>
    /// For example, inverting <see cref="Enum.UU"/> returns <see cref="Enum.DD"/>.
    /// </summary>
    /// <param name="dir">Facing to use.</param>
    /// <returns>Opposite facing.</returns>
    public static Enum Opposite(this Enum dir)
    {
        // Each entry negates both offset components, e.g. LU (-1,1) maps to RD (1,-1); the array
        // is public and writable, so replacing entries changes every Opposite call.
        return oppositeMap[(int)dir];
    }
}
