using UnityEngine;

/// <summary>
/// A 2 dimensional raycaster, casting through an integer grid.
/// </summary>
public static class RayCaster
{
    /// <summary>
    /// A handler that can return whether to halt or not.
    /// </summary>
    public delegate bool Handler(Vector2 point, Vector2Int blockPos, float dist);
    
    /// <summary>
    /// Raycast on an integer grid.
    ///
    /// For each point that fits on the integer grid that this ray is casting, first point included, <paramref name="rcHandler"/> will be invoked.
    /// If the handler returns false at any point, it will halt.
    /// 
    /// </summary>
    /// <param name="start">Starting position.</param>
    /// <param name="stop">Expected ending position.</param>
    /// <param name="rcHandler">Handler</param>
    public static void Cast(Vector2 start, Vector2 stop, Handler rcHandler)
    {
        // The ray visits whole grid cells along start→stop, walking one cell boundary at a time.
        var vec = stop - start;
        var vecNorm = vec.normalized;
        var sqrMag = vec.sqrMagnitude;

        // A zero-length ray returns before the handler runs, so not even the start cell is
        // reported.
        if (sqrMag <= 0) return;

        // A zero component steps -1, but that axis is then handled only by the axis-aligned
        // branches below.
        var stepX = vecNorm.x > 0 ? 1 : -1;
        var stepY = vecNorm.y > 0 ? 1 : -1;
        //added to x and y to get left or right of a grid.
        var offset = new Vector2Int(vecNorm.x > 0 ? 1 : 0, vecNorm.y > 0 ? 1 : 0 );

        // Floor rather than truncate, so a start of -0.5 lands in cell -1.
        var bpos = new Vector2Int(Mathf.FloorToInt(start.x), Mathf.FloorToInt(start.y));
        var curPoint = start;
        float dist = 0;
        // Compares squared values to avoid a square root; the cell holding the end point is
        // reported when the cell boundary before it is still within the ray's length.
        while (dist * dist <= sqrMag)
        {
            if (!rcHandler.Invoke(curPoint, bpos, dist)) //cancel early
                break;

            if (vecNorm.x == 0) //going up or down
            {
                // Distance along the ray to the next horizontal cell edge; offset picks the upper
                // edge when moving up and the lower edge when moving down.
                var yDist = (bpos.y + offset.y - curPoint.y) / vecNorm.y;
                dist += yDist;
                bpos.y += stepY;
            }
            else if (vecNorm.y == 0)
            {
                var xDist = (bpos.x + offset.x - curPoint.x) / vecNorm.x;
                dist += xDist;
                bpos.x += stepX;
            }
            else
            {
                var xDist = (bpos.x + offset.x - curPoint.x) / vecNorm.x;
                var yDist = (bpos.y + offset.y - curPoint.y) / vecNorm.y;

                // A tie steps Y, so at an exact corner only one neighbour is reported and the
                // diagonal cell comes on the next step.
                if (xDist < yDist)
                {
                    dist += xDist;
                    bpos.x += stepX;
                }
                else
                {
                    dist += yDist;
                    bpos.y += stepY;
                }
            }

            // Recomputed from start each time instead of accumulated, so floating-point error does
            // not build up across steps.
            curPoint = start + vecNorm * dist;
        }
    }
}
