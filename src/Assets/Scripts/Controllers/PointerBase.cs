/*
 * Base pointer whose world position defaults to the controllable's own position; subclasses
 * override WorldPos to supply a real aim point.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class PointerBase
    {
        public virtual void Update()
        {
        }
        public virtual Vector2 WorldPos(IControllable controllable) => controllable.WorldPos;
        public Vector2Int BlockPos(IControllable controllable) => global::BlockPos.BlockCoords(WorldPos(controllable));

        public float GetLookAngle(IControllable controllable)
        {
            if (controllable != null)
            {
                Vector2 delta = WorldPos(controllable) - controllable.WorldPos;
                // Atan2(x, y) measures from the +y axis in radians: delta (1,0) gives π/2 and
                // (0,1) gives 0; with the default WorldPos the delta is zero and the result 0.
                return Mathf.Atan2(delta.x, delta.y);
            }
            return 0f;
        }
    }
}
