/*
 * Holds a position as four nested levels, area, region, chunk and block, each a Vector2Int, and is
 * marked Serializable like SpawnData, which embeds it.
 */
using System;
using UnityEngine;

[Serializable]
public struct GameCoord
{
    public Vector2Int areaPosition;
    public Vector2Int regionPosition;
    public Vector2Int chunkPosition;
    public Vector2Int blockPosition;

    /// <summary>
    /// Each shorter constructor sets the levels it is given and zeroes every finer level, so
    /// GameCoord(a, r) means chunk and block zero inside region r of area a.
    /// </summary>
    public GameCoord(Vector2Int areaPosition)
    {
        this.areaPosition = areaPosition;
        this.regionPosition = Vector2Int.zero;
        this.chunkPosition = Vector2Int.zero;
        this.blockPosition = Vector2Int.zero;
    }

    public GameCoord(Vector2Int areaPosition, Vector2Int regionPosition)
    {
        this.areaPosition = areaPosition;
        this.regionPosition = regionPosition;
        this.chunkPosition = Vector2Int.zero;
        this.blockPosition = Vector2Int.zero;
    }

    public GameCoord(Vector2Int areaPosition, Vector2Int regionPosition, Vector2Int chunkPosition)
    {
        this.areaPosition = areaPosition;
        this.regionPosition = regionPosition;
        this.chunkPosition = chunkPosition;
        this.blockPosition = Vector2Int.zero;
    }

    public GameCoord(Vector2Int areaPosition, Vector2Int regionPosition, Vector2Int chunkPosition, Vector2Int blockPosition)
    {
        this.areaPosition = areaPosition;
        this.regionPosition = regionPosition;
        this.chunkPosition = chunkPosition;
        this.blockPosition = blockPosition;
    }

    /// <summary>
    /// All four levels are zero.
    /// </summary>
    public static GameCoord Zero()
    {
        return new GameCoord(Vector2Int.zero);
    }
}
