/*
 * Base collision shape: it stores the platform flag, adds no collider and returns null.
 */
using UnityEngine;

public class BlockShape
{   
    public BlockShape(bool isPlatform = false) {
		Platform = isPlatform;
	}

	public bool Platform { get; }

    public virtual Collider2D AddCollider(GameObject host, BlockPos blockPos) {
        return null;
    }
}
