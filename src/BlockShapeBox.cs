/*
 * Box shape whose Offset is the box center in cell coordinates, moved by block X and Y, so (0.5,
 * 0.5) at block (3, 2) centers at (3.5, 2.5).
 */
using UnityEngine;

public class BlockShapeBox : BlockShape
{
    public Vector2 Offset { get; }
    public Vector2 Size { get; }

    public BlockShapeBox(Vector2 offset, Vector2 size, bool isPlatform = false) : base(isPlatform) {
        Offset = offset;
        Size = size;
    }

	public override Collider2D AddCollider(GameObject host, BlockPos blockPos) {
		var collider = host.AddComponent<BoxCollider2D>();
		collider.offset = Offset+new Vector2(blockPos.X, blockPos.Y);
		collider.size = Size;
		return collider;
	}
}
