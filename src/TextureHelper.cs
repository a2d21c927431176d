/*
 * Edits Unity textures through a Color32 array: TextureData copies a texture's size and pixels
 * once, the fill and composite helpers change that array, and SetPixels or Apply writes it back.
 * Compositing copies only source pixels whose alpha exceeds 128, optionally recoloured, into a
 * clipped rectangle of the destination. CreateSprite wraps a new point-filtered texture in a
 * sprite at 16 pixels per unit.
 */
using UnityEngine;
using System;

public class TextureData {

    public readonly Texture2D Source;
    public readonly int Width;
    public readonly int Height;
    /// <summary>
    /// A copy taken at construction; changes reach the texture only through SetPixels, and reach
    /// the GPU only after Apply.
    /// </summary>
    public readonly Color32[] Pixels;

    public TextureData(Texture2D source) {
        Source = source;
        Width = source.width;
        Height = source.height;
        Pixels = source.GetPixels32();
    }


    public RectInt Rect {
        get {
            return new RectInt(Vector2Int.zero, new Vector2Int(Width, Height));
        }
    }

    public Texture2D Apply() {
        SetPixels();
        Source.Apply();
        return Source;
    }

    public void SetPixels() {
        Source.SetPixels32(Pixels);
    }

}


public static class TextureHelper {

    public delegate Color ColorDelegate();

    public static Texture2D CreateTexture(int w, int h, ColorDelegate src=null) {
        Texture2D texture = new Texture2D(w, h) { filterMode=FilterMode.Point };

        // Without a delegate, the pixels are left as Unity creates them.
        if (src != null) FillTexture(texture, src);

        return texture;
    }

    public static Texture2D LoadTexture(string resName) {
        return Resources.Load<Texture2D>(resName);
    }

    public static void ClearTexture(Texture2D texture) {
        FillTexture(texture, Color.clear);
    }

    public static void ClearTexture(TextureData texture) {
        FillTexture(texture, Color.clear);
    }

    /// <summary>
    /// Changes only the cached array; the caller must call SetPixels or Apply for the texture to
    /// see it.
    /// </summary>
    public static void FillTexture(TextureData texture, Color fillColor) {

        Color32 c32 = fillColor;
        Color32[] pixels = texture.Pixels;
        int tLen = pixels.Length;

        for (int i = 0; i < tLen; i++) {
            pixels[i] = c32;
        }

    }


    public static void FillTexture(TextureData texture, ColorDelegate src) {

        Color32[] pixels = texture.Pixels;
        int count = pixels.Length;

        for (int i = 0; i < count; i++) {
            // The delegate runs once per pixel, in array order.
            pixels[i] = src();
        }
    }

    public static void FillTexture(Texture2D texture, Color fillColor) {
        FillTexture(texture, ()=> {
            return fillColor;
        });
    }

    public static void FillTexture(Texture2D texture, ColorDelegate src) {

        TextureData data = new TextureData(texture);
        FillTexture(data, src);
        // Writes the pixels back but does not call Apply.
        data.SetPixels();
    }

    public static void CompositeTexture(Texture2D srcTexture, Texture2D dstTexture) {

        Color32[] srcPixels = srcTexture.GetPixels32();
        Color32[] dstPixels = dstTexture.GetPixels32();

        // Pixels are matched by array index; alpha 129–255 replaces the destination pixel, while
        // 128 or less leaves it.
        for (int i = 0; i < srcPixels.Length; i++) {
            if (srcPixels[i].a > 128) {
                dstPixels[i] = srcPixels[i];
            }
        }

        dstTexture.SetPixels32(dstPixels);
    }


    static RectInt Intersect(this RectInt a, RectInt b) {

        var x = Mathf.Max(a.xMin, b.xMin);
        var y = Mathf.Max(a.yMin, b.yMin);
        var right = Mathf.Min(a.xMax, b.xMax);
        var bottom = Mathf.Min(a.yMax, b.yMax);
        var w = right - x;
        var h = bottom - y;
        // No overlap gives an empty rect; e.g. (0,0,10,10) and (5,5,10,10) give (5,5,5,5).
        if (w <= 0 || h <= 0) return new RectInt();
        return new RectInt(x, y, w, h);
    }

    /// <summary>
    /// Gets a RectInt with the textures width and height as the size and a position of 0, 0
    /// </summary>
    /// <returns>The int.</returns>
    /// <param name="texture">Texture.</param>
    public static RectInt RectInt(this Texture2D texture) {
        return new RectInt(Vector2Int.zero, new Vector2Int(texture.width, texture.height));
    }


    static Color32 Identity(Color32 color) {
        return color;
    }

    /// <summary>
    /// Composites the texture, a more flexible and faster version of CompositeTexture.
    /// </summary>
    /// <param name="srcTexture">Source texture.</param>
    /// <param name="dstTexture">Destination texture.</param>
    /// <param name="srcRect">Source rectangle.</param>
    /// <param name="dstPos">Destination position.</param>
    /// <param name="translate">Translate.</param>
    public static void CompositeTexture (Texture2D srcTexture, Texture2D dstTexture, RectInt srcRect, Vector2Int dstPos, Func<Color32, Color32> translate = null) {


        TextureData src = new TextureData(srcTexture);
        TextureData dst = new TextureData(dstTexture);

        CompositeTexture(src, dst, srcRect, dstPos, translate);

        // Only the destination is written back and uploaded.
        dst.Apply();

    }

    /// <summary>
    /// Equivilant to CompositeTexture(Texture2D, Texture2D, RectInt, Vector2Int, Func (Color32, Color32))
    /// </summary>
    /// <param name="srcTexture">Source texture.</param>
    /// <param name="dstTexture">Destination texture.</param>
    /// <param name="srcRect">Source rect.</param>
    /// <param name="dstPos">Destination position.</param>
    /// <param name="translate">Translate.</param>
    public static void CompositeTexture (TextureData srcTexture, TextureData dstTexture, RectInt srcRect, Vector2Int dstPos, Func<Color32, Color32> translate = null) {

        if (translate == null) {
            translate = Identity;
        }

        // The source rect is clipped to the source, dstPos is shifted by whatever was trimmed off
        // its low side, and the copy size comes from the destination-clipped rect. The source start
        // moves by whatever the destination clipping trimmed.
        var intersect = Intersect(srcRect, srcTexture.Rect);
        dstPos += intersect.position - srcRect.position;
        var dstRect = new RectInt(dstPos, intersect.size);
        // An empty intersection gives size 0, so the loops below copy nothing.
        dstRect = Intersect(dstRect, dstTexture.Rect);

        // E.g. a source rect (0,0,8,8) placed at (-3,0) in a 10×10 destination: dstRect clips to
        // (0,0,5,8), so copying starts at source x 3 with width 5.
        srcRect.position = intersect.position + dstRect.position - dstPos;
        srcRect.size = dstRect.size;

        var srcH = srcTexture.Height;
        var dstH = dstTexture.Height;
        var srcW = srcTexture.Width;
        var dstW = dstTexture.Width;

        Color32[] srcPixels = srcTexture.Pixels;
        Color32[] dstPixels = dstTexture.Pixels;

        // Rect y counts from the top row, because GetPixels32 rows run bottom to top; e.g. y 0 and
        // x 3 in a 16×16 source start at 15 * 16 + 3 = 243.
        int sourceIndex = (srcH-1-srcRect.y) * srcW + srcRect.x;
        int destIndex = (dstH-1-dstRect.y) * dstW + dstRect.x;


        for (int srcY = 0; srcY < srcRect.height; srcY++) {
            for (int srcX = 0; srcX < srcRect.width; srcX++) {
                Color32 color = srcPixels[sourceIndex + srcX];
                // translate is applied only to copied pixels; the default returns them unchanged.
                if (color.a > 128)
                    dstPixels[destIndex + srcX] = translate(color);
            }
            // Each pass steps one row down the image by moving back one row width in the array.
            sourceIndex -= srcW;
            destIndex -= dstW;
        }

    }

    public static Sprite CreateSprite(string name, int w, int h) {
        return CreateSprite(name, w, h, new Vector2(0.5f, 0.5f));
    }

    public static Sprite CreateSprite(string name, int w, int h, Vector2 pivot) {
        // The sprite covers the whole texture at 16 pixels per world unit.
        Sprite sprite = Sprite.Create(CreateTexture(w, h), new Rect(0f, 0f, w, h), pivot, 16);
        sprite.name = name;
        return sprite;
    }

}
