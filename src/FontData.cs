/*
 * Holds the metrics of a fixed-cell bitmap font whose glyphs sit in a 16-column grid, and measures
 * text with them. The constructor derives UV and world-unit sizes, one UV rect per byte 32–127 and
 * the tab width. CalculateSize then adds GetAdvance for each byte, resets the line on a newline
 * and snaps to GetTabAdvance on a tab.
 */
using System.Text;

public class FontData {
    public const byte SPACE = 32;
    public const byte DEL = 127;
    public const byte NEWLINE = 10;
    public const byte TAB = 9;
    public const byte QUESTION = 63;
    public const char SECTIONSIGN = '§';
    public const float pixelScale = 0.0625f;

    public readonly float charPixelW;
    public readonly float charPixelH;

    public readonly float charTexW;
    public readonly float charTexH;

    public readonly float charUnitW;
    public readonly float charUnitH;

    public readonly float charLineH;
    public readonly float charAscender;
    public readonly float charDescender;

    public readonly UnityEngine.Rect[] uvRects = new UnityEngine.Rect[96];

    public readonly float tabLen;

    public readonly UnityEngine.Rect rect;

    public readonly byte[] advancements;

    /// <summary>
    /// Added to every table advance before scaling; tabLen reads it only in the constructor, so
    /// later changes leave the tab width as built.
    /// </summary>
    public int spacing = -1;

    public FontData() {
        charPixelW = 8;
        charPixelH = 12;

        charTexW = charPixelW / 128;
        charTexH = charPixelH / 72;

        charUnitW = charPixelW * pixelScale;
        charUnitH = charPixelH * pixelScale;

        charLineH = 0.625f;
        charDescender = 0.125f;
        charAscender = 0.5625f;

        rect = new UnityEngine.Rect(0, 0, charUnitW, charUnitH);

        advancements = new byte[]{
            4, 4, 6, 8, 8, 8, 9, 4, 5, 5, 8, 8, 5, 6, 4, 8, 8, 6, 8, 8, 8, 8, 8, 8, 8, 8, 4, 5, 7, 7, 7, 8, 8,
            8, 8, 8, 8, 8, 8, 8, 8, 6, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 6, 8, 6, 8, 8, 5, 8, 8,
            8, 8, 8, 7, 8, 8, 4, 7, 7, 5, 8, 8, 8, 8, 8, 8, 8, 7, 8, 8, 8, 8, 8, 8, 6, 4, 6, 8, 8
        };

        // With spacing -1 and a first table entry of 4, this is (4 - 1) * 8 * 0.0625 = 1.5 units
        // per tab stop.
        tabLen = (advancements[0] + spacing) * 8 * pixelScale;

        for (int i = 0; i < 96; i++) {
            int c = i + 32;
            // Rows count down from the top of the texture, starting at the row of byte 32; e.g.
            // 'A' (65) gives r = 3 and col = 1, so its rect starts at x = 1/16 and y = 1 - 3 *
            // (12/72) = 0.5.
            int r = (c >> 4) - 1;
            int col = c & 15;
            uvRects[i] = new UnityEngine.Rect(col * charTexW, 1 - r * charTexH, charTexW, charTexH);
        }

    }

    public UnityEngine.Rect GetUVRect(byte c) {
        return (c >= 32 && c <= 127) ? uvRects[c - 32] : uvRects[0];
    }

    public float GetAdvance(byte b) {
        return (b >= 32 && b <= 127) ? (advancements[b - 32] + spacing) * pixelScale : 0;
    }

    public float GetTabAdvance(float currentAdvance) {
        // Jumps to the next stop strictly past the current position; with tabLen 1.5, an advance
        // of 1.5 becomes 3.0 and 0.2 becomes 1.5.
        return (UnityEngine.Mathf.Floor(currentAdvance / tabLen) + 1) * tabLen;
    }

    public UnityEngine.Rect CalculateSize(string text) {
        byte[] b = Encoding.ASCII.GetBytes(text);
        float advancement = 0;
        float width = 0;
        int lineCounter = 1;

        for (int i = 0; i < b.Length; i++) {
            byte c = b[i];
            // Encoding.ASCII turns each non-ASCII char into '?', so a '?' byte whose source char
            // differs marks such a char; it adds no width, and a § also skips the char after it.
            if (c == QUESTION && text[i] != '?') {
                if (text[i] == SECTIONSIGN) {
                    i++;
                }
                continue;
            }
            if (c >= SPACE && c <= DEL) {
                advancement += GetAdvance(c);
            } else if (c == NEWLINE) {
                lineCounter++;
                advancement = 0;
            } else if (c == TAB) {
                advancement = GetTabAdvance(advancement);
            }
            if (advancement > width) {
                width = advancement;
            }
        }
        // Width is the widest line, and the descender is added once to the height, so two lines
        // give 2 * 0.625 + 0.125 = 1.375.
        return new UnityEngine.Rect(0, 0, width, lineCounter * charLineH + charDescender);
    }
}
