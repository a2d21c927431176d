/*
 * Polygon shape made of one path of cell-local points; the collider offset moves the path to the
 * block position. The points array is kept by reference.
 */
using UnityEngine;

public class BlockShapePolygon : BlockShape
{
    public readonly Vector2 [] Points;

    public BlockShapePolygon(Vector2[] points, bool isPlatform = false) : base(isPlatform) {
        Points = points;
    }

    public override Collider2D AddCollider(GameObject host, BlockPos blockPos) {
        var collider = host.AddComponent<PolygonCollider2D>();
        collider.pathCount = 1;
        collider.SetPath(0, Points);
        collider.offset = blockPos.Pos;
        return collider;
    }
}
