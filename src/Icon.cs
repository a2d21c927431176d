using UnityEngine;

/// <summary>
/// A texture area in UV space; UVs are its corners top-left, top-right, bottom-left, bottom-right,
/// the vertex order of a quad.
/// </summary>
public class Icon
{
    public Vector2[] UVs { get; }

    public Icon(Rect rect)
    {
        UVs = new[] {
            new Vector2(rect.xMin, rect.yMax),
            new Vector2(rect.xMax, rect.yMax),
            new Vector2(rect.xMin, rect.yMin),
            new Vector2(rect.xMax, rect.yMin)
        };
    }
}
