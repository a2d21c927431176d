/*
 * Prepares block texture colours by clearing low colour bits and then writing per-pixel metadata
 * into them. Purify masks each pixel and zeroes fully transparent ones. ProcessBlockAssets reads
 * colour ramps from the BlockRamps atlas and, for each block known to BlockSpriteAtlas, tags
 * matching atlas pixels with ramp index, layer, bleach and glow. Both methods modify and return
 * the passed array.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public static class PreProcessor
{
    /// <summary>
    /// Masks clear the two low bits of red and blue and the low bit of green, which later hold
    /// metadata.
    /// </summary>
    private const byte rMask = 0b11111100;
    private const byte gMask = 0b11111110;
    private const byte bMask = 0b11111100;

    public static void Init()
    {
    }

    /// <summary>
    /// For example, (13, 7, 255, 255) becomes (12, 6, 252, 255); any pixel with alpha 0 becomes (0,
    /// 0, 0, 0).
    /// </summary>
    public static Color32[] Purify(Color32[] pixels)
    {
        Color32 transp = new Color32(0, 0, 0, 0);
        for (int index = 0; index < pixels.Length; index++)
        {
            Color32 col = pixels[index];

            col.r &= rMask;
            col.g &= gMask;
            col.b &= bMask;
            if (col.a == 0) 
                col = transp;
            
            pixels[index] = col;
        }

        return pixels;
    }

    /// <summary>
    /// Packs a ramp entry into one byte: index in bits 0-1, layer in bits 2-3, bleach in bit 4 and
    /// glow in bit 5. For example, index 2, layer 1, bleach on and glow off give 22. Index and
    /// layer are cut to two bits.
    /// </summary>
    private struct RowData
    {
        private readonly byte data;
        public RowData(byte index, byte layer, bool bleach, bool glow)
        {
            data = (byte)((glow ? 0b100000 : 0)
                          | (bleach ? 0b010000 : 0)
                          | ((layer & 0b000011) << 2)
                          | (index & 0b000011));
        }
        public byte Index => (byte)(data & 0b000011);
        public byte Layer => (byte)((data >> 2) & 0b000011);
        public bool Bleach => ((data >> 4) & 0b000001) == 1;
        public byte Glow => (byte)((data >> 5) & 0b000001);
    }

    public static Color32[] ProcessBlockAssets(Color32[] pixels, int width, int height)
    {
        SpriteAtlas spriteAtlas = Resources.Load<SpriteAtlas>("BlockRamps");
        Sprite[] sprites = new Sprite[spriteAtlas.spriteCount];
        spriteAtlas.GetSprites(sprites);

        int rowIndex = 0;
        Color32 white = new Color32(255, 255, 255, 255);
        Color32 glowCol = new Color32(rMask, 0, rMask, 255);
        // A grey ramp whose red low bits carry the index; for example, index 3 gives red 255.
        Color32[] bleached = {
            new Color32(rMask, gMask, rMask, 255),
            new Color32(rMask+1, gMask, rMask, 255),
            new Color32(rMask+2, gMask, rMask, 255),
            new Color32(rMask+3, gMask, rMask, 255) };

        Dictionary<Color32,RowData> rows = new Dictionary<Color32, RowData>(4);

        Texture2D texture = sprites[0].texture;
        Color32[] unprocessedPixels = texture.GetPixels32();
        foreach (Sprite sprite in sprites)
        {
            // Ramp sprites are matched to blocks by the name part before any '('; ramps with no
            // block are skipped.
            string blockName = sprite.name.Split('(')[0];
            if (!BlockSpriteAtlas.HasSprite(blockName))
                continue;

            Rect rect = sprite.textureRect;
            int x = (int)rect.x;
            int y = (int)rect.y;
            // The row loop runs over the rect height, while h, the rect width, limits which of
            // pixels 0 to 6 in a row exist.
            int w = (int)rect.height;
            int h = (int)rect.width;

            rowIndex = y * texture.width + x;
            rows.Clear();
            for (int row = 0; row < w; row++)
            {
                // Pixel 4 sets the layer: opaque with green above 128 gives 1, other opaque pixels
                // give 0, and missing or transparent ones give 2. Pixels 5 and 6 set bleach and
                // glow in the same way.
                byte layer = (byte)(h>4&&unprocessedPixels[rowIndex+4].a>128? 
                                        (unprocessedPixels[rowIndex+4].g>128? 1: 0) : 2);
                bool bleach = h>5&&unprocessedPixels[rowIndex+5].a>128 && 
                              unprocessedPixels[rowIndex+5].g>128; 
                bool glow = h>6&&unprocessedPixels[rowIndex+6].a>128 && 
                            unprocessedPixels[rowIndex+6].g>128;
                for (int col = 0; col < 4; col++)
                {
                    // The first four pixels are the ramp colours, masked to match processed atlas
                    // pixels. Missing ones become masked white, and a colour repeated in a later
                    // row overwrites the earlier entry.
                    Color32 original = h > col ? unprocessedPixels[rowIndex + col] : white;
                    original.r &= rMask;
                    original.g &= gMask;
                    original.b &= bMask;

                    RowData data = new RowData((byte)col, layer, bleach, glow);
                    rows[original] = data;
                }
                rowIndex += texture.width;
            }

            bool hasGlow = false;
            RowData glowData = default;
            // A ramp containing the glow colour gives every unmatched pixel of the block that
            // row's data.
            if (rows.TryGetValue(glowCol, out RowData glowDatum))
            {
                hasGlow = true;
                glowData = glowDatum;
            }

            RectInt atlasRect = BlockSpriteAtlas.GetRect(blockName);
            for (int row = atlasRect.yMin; row < atlasRect.yMax; row++)
            {
                for (int col = atlasRect.xMin; col < atlasRect.xMax; col++)
                {
                    rowIndex = row * width + col;
                    Color32 atlasPixel = pixels[rowIndex];

                    bool found = rows.TryGetValue(atlasPixel, out RowData rowDatum);
                    if (!found && hasGlow)
                    {
                        rowDatum = glowData;
                        found = true;
                    }

                    if (found)
                    {
                        // Bleach swaps in the grey entry for the ramp index and keeps the pixel's
                        // alpha.
                        if(rowDatum.Bleach)
                        {
                            byte tmpA = atlasPixel.a;
                            atlasPixel = bleached[rowDatum.Index];
                            atlasPixel.a = tmpA;
                        }
                        // For example, layer 1 with glow turns (100, 40, 200) into (100, 41, 201).
                        atlasPixel.g |= rowDatum.Glow;
                        atlasPixel.b |= rowDatum.Layer;
                        pixels[rowIndex] = atlasPixel;
                    }
                }
            }
        }

        return pixels;
    }
}
