/*
 * Holds the 43 by 25 cell light view: one Color32 buffer that callers fill and then copy into the
 * local or sky texture. Both textures and the view origin are published as shader globals for
 * rendering.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class LightOutput
{
    public enum LightType { Local = 0, Sky = 1 }

    /// <summary>
    /// 40 by 22 plus 2 plus 1 in each direction gives a 43 by 25 grid.
    /// </summary>
    public const int VIEW_WIDTH = 40 + 2 + 1;
    public const int VIEW_HEIGHT = 22 + 2 + 1;

    //i can make these static if need be
    public Sprite lightLocalSprite;
    public Sprite lightSkySprite;

    public Texture2D lightLocalTexture;
    public Texture2D lightSkyTexture;

    private Vector2Int pos;
    public Vector2Int Pos { get => pos;
        set
        {
            // The value is treated as the view centre and stored as the lower-left corner: (100,
            // 50) becomes (79, 38). The shader global is only updated when the corner changes.
            Vector2Int newPos = new Vector2Int(value.x - (VIEW_WIDTH / 2), value.y - (VIEW_HEIGHT / 2));
            if (pos != newPos)
            {
                pos = newPos;
                Shader.SetGlobalVector("_LightPos", new Vector4(pos.x, pos.y));
            }
        }
    }

    public bool MakeLocalDebugTexture = true;
    public bool MakeSkyDebugTexture = true;

    /// <summary>
    /// Local and sky share this buffer, so it must be filled for one kind and applied before being
    /// refilled for the other.
    /// </summary>
    private readonly Color32[] colors = new Color32[VIEW_WIDTH * VIEW_HEIGHT];

    public LightOutput()
    {
        CreateLocalLightTexture();
        CreateSkyLightTexture();
    }

    public void CreateLocalLightTexture()
    {
        lightLocalSprite = CreateLightTexture("lightlocal", "_LightLocalTex");
        lightLocalTexture = lightLocalSprite.texture;
    }


    public void CreateSkyLightTexture()
    {
        lightSkySprite = CreateLightTexture("lightsky", "_LightSkyTex");
        lightSkyTexture = lightSkySprite.texture;
    }

    /// <summary>
    /// Each texture starts filled with blue, uses clamped, unfiltered sampling so each cell maps to
    /// one texel, and is registered under the given global name.
    /// </summary>
    public Sprite CreateLightTexture(string spriteName, string globalTextureName)
    {
        Sprite sprite = TextureHelper.CreateSprite(spriteName, VIEW_WIDTH, VIEW_HEIGHT, new Vector2(0, 0));
        Texture2D texture = sprite.texture;

        TextureHelper.FillTexture(texture, () => Color.blue);

        texture.wrapMode = TextureWrapMode.Clamp;
        texture.filterMode = FilterMode.Point;
        texture.Apply();

        Shader.SetGlobalTexture(globalTextureName, texture);

        return sprite;
    }

    public void Set(int x, int y, Color24 color)
    {
        // Row-major index: cell (x, y) sits at y * 43 + x.
        colors[y * VIEW_WIDTH + x] = color;
    }

    public void Add(int x, int y, Color24 color)
    {
        ref Color32 c = ref colors[y * VIEW_WIDTH + x];
        // Writes through a ref so the sum lands directly in the buffer element.
        c = (Color24)c + color;
    }

    public Color Get(int x, int y)
    {
        return colors[y * VIEW_WIDTH + x];
    }

    public void ApplyLocal()
    {
        // The buffer holds VIEW_WIDTH * VIEW_HEIGHT entries, the size asked of CreateSprite, which
        // SetPixels32 needs.
        lightLocalTexture.SetPixels32(colors);
        lightLocalTexture.Apply();
    }

    public void ApplySky()
    {
        lightSkyTexture.SetPixels32(colors);
        lightSkyTexture.Apply();
    }
}
