/*
 * Shows the local and sky light textures as two sprites fixed to the main camera, hidden until
 * Show is set.
 */
using UnityEngine;

public class LightDebug
{
    private readonly Lighting Lighting;

    public GameObject localLightDebugObject;
    public GameObject skyLightDebugObject;

    private bool show;

    public bool Show
    {
        get => show;
        set
        {
            // The setter pushes the new state to both panels, so the constructor's Show = false
            // starts them hidden.
            show = value;
            localLightDebugObject?.SetActive(show);
            skyLightDebugObject?.SetActive(show);
        }
    }

    public LightDebug(Lighting lighting)
    {
        this.Lighting = lighting;

        localLightDebugObject = CreateDebugPanel(lighting.LightProcessor.LightOutput.lightLocalSprite, 0);
        skyLightDebugObject = CreateDebugPanel(lighting.LightProcessor.LightOutput.lightSkySprite, 1);

        Show = false;
    }

    /// <summary>
    /// Returns the new state after flipping it.
    /// </summary>
    public bool ToggleShow() => Show = !Show;

    private GameObject CreateDebugPanel(Sprite sprite, int position)
    {
        GameObject obj = new GameObject(sprite.name);
        obj.AddComponent<SpriteRenderer>().sprite = sprite;
        obj.transform.parent = Camera.main.transform;
        // Panels sit at camera-local x 11 and z 10, with the local panel at y 6 and the sky panel
        // 5 units lower at y 1, and are drawn at three times their size.
        obj.transform.localPosition = new Vector3(11f, 6 - position * 5, 10);
        obj.transform.localScale = new Vector2(3, 3);
        return obj;
    }
}
