using UnityEngine;

/// <summary>
/// An icon drawn over an area of a block, in block units from its bottom-left corner.
/// </summary>
public class Quad
{
    public Icon Icon { get; }
    public Rect Rect { get; }

    public Quad(Icon icon, Rect rect)
    {
        Icon = icon;
        Rect = rect;
    }
}
