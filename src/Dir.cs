using UnityEngine;

/// <summary>
/// Cardinal facings, mostly used in physics/moving calculations.
/// This value can be indexed as a short,
/// which <see cref="DirExtensions"/> has the extensions for converting into numbers.
/// </summary>
public enum Dir : short
{
    /// <summary>
    /// Facing to the left.
    /// </summary>
    Left = -1,
    
    /// <summary>
    /// Facing to the right.
    /// </summary>
    Right = 1
}

/// <summary>
/// Extensions for <see cref="Dir"/>
/// </summary>
public static class DirExtensions
{
    /// <summary>
    /// Convert this <see cref="Dir"/> to a short that can be used in code.
    /// </summary>
    /// <param name="dir">Facing to get code short.</param>
    /// <returns>Code short that <paramref name="dir"/> represents.</returns>
    public static short X(this Dir dir) => (short) dir;

    /// <summary>
    /// Short extension multiplying by a float, useful for movements.
    /// </summary>
    /// <param name="dir">Facing.</param>
    /// <param name="speed">Amount to multiply.</param>
    /// <returns>Value by multiplying either -1 or 1 by <paramref name="speed"/>.</returns>
    public static float X(this Dir dir, float speed) => (short) dir * speed;

    /// <summary>
    /// Convert this <see cref="Dir"/> to a 2d vector.
    /// </summary>
    /// <param name="dir">Dir to use</param>
    /// <returns>Vector that points in this <see cref="Dir"/>, using <see cref="DirExtensions.X"/> as the x.</returns>
    public static Vector2Int V(this Dir dir) => new Vector2Int(dir.X(), 0);

    /// <summary>
    /// Turns <see cref="Dir.Left"/> into <see cref="Dir.Right"/>, and visa versa.
    /// </summary>
    /// <param name="dir">Facing to flip.</param>
    /// <returns>Flipped facing.</returns>
    public static Dir Opposite(this Dir dir) => (Dir) (-dir.X());
}
