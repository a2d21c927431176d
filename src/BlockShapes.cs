/*
 * Shared shape instances: Empty, which adds no collider, and FullBox, which covers the whole cell.
 */
using UnityEngine;

public static class BlockShapes
{
    // General Purpose
    public static readonly BlockShape Empty   = new BlockShape();
    public static readonly BlockShape FullBox = new BlockShapeBox(new Vector2(0.5f, 0.5f), new Vector2(1f, 1f));
}
