using UnityEngine;

/// <summary>
/// A 2d raycaster, that has an additional data bit available for the handler.
/// </summary>
/// <typeparam name="T">Data type.</typeparam>
public class RayCasterCustom<T>
{
    /// <summary>
    /// Raycast handler to implement to be able to raycast.
    /// </summary>
    public delegate bool Handler(Vector2 point, Vector2Int blockPos, float dist, T data);

    /// <summary>
    /// Cast out a ray.
    /// </summary>
    /// <param name="start">Start point to cast from.</param>
    /// <param name="stop">Stop point to cast to.</param>
    /// <param name="rcHandler">Handler to invoke to casted points.</param>
    /// <param name="data">Additional data to pass to the handler.</param>
    public void Cast(Vector2 start, Vector2 stop, Handler rcHandler, T data)
    {
        // Same grid walk as RayCaster.Cast, except data is passed through unchanged to each
        // handler call.
        var vec = stop - start;
        var vecNorm = vec.normalized;
        var sqrMag = vec.sqrMagnitude;

        // A zero-length ray returns before the handler runs, so the start cell is not reported.
        if (sqrMag <= 0)
            return;

        var stepX = vecNorm.x > 0 ? 1 : -1;
        var stepY = vecNorm.y > 0 ? 1 : -1;
        //added to x and y to get left or right of a grid.
        var offset = new Vector2Int(vecNorm.x > 0 ? 1 : 0, vecNorm.y > 0 ? 1 : 0);

        // Floor rather than truncate, so negative starts fall into the cell below.
        var bpos = new Vector2Int(Mathf.FloorToInt(start.x), Mathf.FloorToInt(start.y));
        var curPoint = start;
        float dist = 0;
        // Squared comparison avoids a square root; the walk stops once the travelled distance
        // passes the ray's length.
        while (dist * dist <= sqrMag)
        {
            if (!rcHandler.Invoke(curPoint, bpos, dist, data)) //cancel early
                break;

            // Pure vertical ray; dividing by vecNorm.x would give infinity, so only Y edges are
            // tested.
            if (vecNorm.x == 0) //going up or down
            {
                // Distance to the next horizontal edge; offset picks the upper edge when moving up
                // and the lower edge when moving down.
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

                // A tie steps Y first, so an exact corner crossing reports one neighbour before
                // the diagonal cell.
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

            // Recomputed from start to keep floating-point error from building up.
            curPoint = start + vecNorm * dist;
        }
    }
}
