/*
 * Runs the lighting pipeline each frame. The camera callback records where to look, and Update
 * moves the output view and the chunk cache to that spot, refreshes the cache, then runs the sky
 * and local passes in that order. Transient lights queued here last one Update because the cache
 * consumes and clears them.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class LightProcessor
{
    /// <summary>
    /// Width of area where a block can be lit
    /// </summary>
    public const int GRID_WIDTH = LightOutput.VIEW_WIDTH;
    /// <summary>
    /// Height of area where a block can be lit
    /// </summary>
    public const int GRID_HEIGHT = LightOutput.VIEW_HEIGHT;

    public readonly LightChunkCache LightChunkCache = new();
    public readonly LightOutput LightOutput = new();

    private LightProcessorSky lightProcessorSky;
    private LightProcessorLocal lightProcessorLocal;
    /// <summary>
    /// Set by the camera callback and applied only in Update, so repositioning happens once per
    /// frame.
    /// </summary>
    private Vector2Int MoveTo;

    private bool enabled = true;

    public List<LocalLight> TransientList { get; } = new();

    public LightProcessor()
    {
        lightProcessorSky = new LightProcessorSky(this);
        lightProcessorLocal = new LightProcessorLocal(this);

        Camera.main.GetComponent<PixelCamera>().RegisterMoveCallback(CameraMoved);
    }

    public void Update()
    {
        World world = Game.Instance.World;
        LightChunkCache.World = world;
        LightOutput.Pos = MoveTo;
        // The 5 by 4 chunk window starts two chunks left of and one chunk below the camera's
        // chunk, so it covers the view around the camera.
        LightChunkCache.Pos = new BlockPos(MoveTo).ChunkPos.Offset(-2, -1);
        // The cache is refreshed before the passes so they read current block behavior and lights.
        LightChunkCache.Update();

        lightProcessorSky.Update(world);
        lightProcessorLocal.Update(world);
    }

    public bool Enabled
    {
        get => enabled;
        set
        {
            enabled = value;
            lightProcessorSky.Enabled = enabled;
            lightProcessorLocal.Enabled = enabled;
        }
    }

    public void AddTransientLight(LocalLight light)
    {
        TransientList.Add(light);
    }

    public void ClearTransientList()
    {
        TransientList.Clear();
    }

    public void CameraMoved(Vector2 vector)
    {
        // Floor rounds toward negative infinity, so -0.5 maps to -1 rather than the 0 a plain cast
        // would give.
        MoveTo = new Vector2Int((int)Mathf.Floor(vector.x), (int)Mathf.Floor(vector.y));
    }
}
