/*
 * Follows a moving entity with a camera snapped to a 1/16-unit grid, so each world unit spans 16
 * pixels. The scene renders into a smaller pixel rectangle, which is scaled up to the full screen
 * with point filtering. Registered callbacks are told each time the snapped position changes, and
 * a grid overlay can be drawn after rendering.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Entity;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary> Camera component for the game. Current used for centering on players. </summary>
public class PixelCamera : MonoBehaviour
{
    //jsontype:custom
    public static bool ShowGrid { get; set; } = false;

    private EntityMoving player;
    private Vector3 offset = new Vector3(0, 4, -10);
    public Vector3 CameraPos { get; private set; } = Vector3.zero;
    public Vector3 LastPos = Vector3.zero;
    private Camera mainCamera;

    public static List<Action<Vector2>> moveCallbacks = new List<Action<Vector2>>();

    private void Start()
    {
        mainCamera = Camera.main;
        mainCamera.pixelRect = GameScreen.PixelRect;
        // Orthographic size is half the view height in units: a 240-pixel rect at 16 pixels per
        // unit gives 7.5, which shows 15 units.
        mainCamera.orthographicSize = GameScreen.PixelRect.height/16f/2f;
    }

    /// <summary>
    /// Moves the camera to a given position.
    /// </summary>
    /// <param name="pos"> Vector3 coordinates to move to</param>
    public void MoveTo(Vector3 pos)
    {
        CameraPos = pos;
        AdjustCamera();
    }

    /// <summary>
    /// Adjust the camera's transform.position to fit the pixel grid.
    /// </summary>
    public void AdjustCamera()
    {
        var x = RoundToNearestPixel(CameraPos.x);
        var y = RoundToNearestPixel(CameraPos.y);
        mainCamera.transform.position = new Vector3(x, y, -10);

        // Callbacks run only when the snapped position actually changes, not on every call.
        if (!mainCamera.transform.position.Equals(LastPos))
        {
            foreach (var action in moveCallbacks)
            {
                action(mainCamera.transform.position);
            }
            LastPos = mainCamera.transform.position;
        }
    }

    public static float RoundToNearestPixel(float pos)
    {
        // Rounds to the nearest sixteenth: 1.03 becomes 16.48, then 16, then 1.0.
        return Mathf.Round(pos*16)/16.0f;
    }
    public static Vector2 RoundToNearestPixel(Vector2 pos)
    {
        return new Vector2(RoundToNearestPixel(pos.x), RoundToNearestPixel(pos.y));
    }

    public void SetTarget(EntityMoving target)
    {
        this.player = target;
    }

    private void LateUpdate()
    {
        if (player != null)
        {
            Vector3 pos = player.Position;
            // The offset puts the view four units above the target; AdjustCamera overrides its z.
            MoveTo(pos + offset);
            player.World.SceneryManager.UpdateAll(mainCamera.transform);
        }
    }

    public void RegisterMoveCallback(Action<Vector2> action)
    {
        moveCallbacks.Add(action);
    }

    #region draw-grid

    void OnPostRender()
    {
        if (ShowGrid)
            DrawChunkLines();
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Blitting into the full screen rect with point filtering enlarges the pixel image without
        // smoothing, and the pixel rect is restored afterwards.
        mainCamera.pixelRect = GameScreen.ScreenRect;
        source.filterMode = FilterMode.Point;
        Graphics.Blit(source, destination);
        mainCamera.pixelRect = GameScreen.PixelRect;
    }

    private void DrawChunkLines()
    {
        // Masking with ~15 snaps down to a multiple of 16, so 37.8 gives 32 and -5.3 gives -16.
        int top = (int)transform.position.y & ~15;
        int left = (int)transform.position.x & ~15;
        GL.PushMatrix();

        GL.MultMatrix(new Matrix4x4(transform.right, transform.up, transform.forward, new Vector4(left, top, 0, 1)));
        GL.Begin(GL.LINES);

        var mainColor = new Color(0f, 0.75f, 0f, 0.5f);
        var altColor = new Color(0f, 0.5f, 0f, 0.25f);
        float d = 1f / 16;

        for (int x = -32; x <= 32 + 16; ++x)
        {
            // Lines at multiples of 16 are drawn in the brighter colour, and d shifts every line
            // by one pixel.
            GL.Color((x & 0xf) == 0 ? mainColor : altColor);
            GL.Vertex3(x + d, -32 + d, 0);
            GL.Vertex3(x + d, 32 + d, 0);
            GL.Vertex3(-32 + d, x + d, 0);
            GL.Vertex3(32 + 16 + d, x + d, 0);
        }

        GL.End();
        GL.PopMatrix();
    }

    #endregion
}
