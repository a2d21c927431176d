using UnityEngine;
using System.Text;

/// <summary>
/// Builds one textured, coloured quad per printable ASCII character so text renders as a plain
/// mesh; the static font data is shared by every instance.
/// </summary>
public class FontMesher
{
    private static readonly Vector3 normal = new Vector3(0f, -1f, 0f);

    // mapping for the 6 triangle indices
    private static readonly int[] triOrder = { 0, 1, 2, 1, 3, 2 };
    public static readonly FontData fontData = new FontData();

    // default constructor
    public FontMesher() { }

    // Function that generates a mesh from raw text
    // parameters: text - the text to generate a mesh from
    // returns: A mesh generated from the Font data
    public Mesh MeshText(string text)
    {
        return CreateQuads(fontData, text);
    }

    // Function that creates a mesh from some text
    // parameters:
    // fontData - the data for the font
    // text - the text to generate a quad
    // returns: A mesh for the Quad generated
    protected Mesh CreateQuads(FontData fontData, string text)
    {
        // get a buffer of ASCII bytes from the text
        byte[] byteText = Encoding.ASCII.GetBytes(text);

        // readability constants representing the length of the text,
        // the number of vertex indices, the number of faces
        int lenText = byteText.Length, numVerts = lenText * 4,
            numFaces = lenText * 2;

        // Prepare all of the arrays we'll pass to the mesh
        Vector3[] verts = new Vector3[numVerts],
                  normals = new Vector3[numVerts];

        Vector2[] uv = new Vector2[numVerts];

        int[] faces = new int[numFaces * 3];

        // default white colors
        Color[] cols = new Color[numVerts],
             cylons = { Color.white, Color.white, Color.white, Color.white };

        // bookkeeping variables for processing the 2d grid, letter mounting
        int quadIdx = 0, vIdx = 0, ntl = 1, ntr = 2, nbl = 3;
        // t is the horizontal advance counter, lineNum the vertical level
        float t = 0f; int lineNum = 0;

        for (int i = 0; i < byteText.Length; ++i)
        {
            byte b = byteText[i]; // cache this
            float _texX = t, _texY = (-fontData.charUnitH) + (lineNum * -fontData.charLineH);

            // Non-ASCII characters encode as '?' (63), so the section sign is spotted by checking
            // the original char; it starts a two-character colour code and draws nothing.
            if (b == 63 && text[i] == (char)167)
            {
                // A trailing section sign with nothing after it is dropped without advancing the
                // pen.
                if (i + 1 < byteText.Length) // we happen to have another byte
                {
                    byte next = byteText[i + 1];

                    int iClr = -1;
                    // 'r' resets the tint to white; any other letter outside 0-9, a-f or A-F is
                    // consumed and leaves the colour unchanged.
                    if (next == 'r')
                        cylons[0] = cylons[1] = cylons[2] = cylons[3] = Color.white;

                    // Hex digit to palette index, e.g. '7' gives 7, 'c' or 'C' gives 12; the
                    // colour holds for all following quads until changed.
                    if (next >= 48 && next <= 57)
                        iClr = next - 48; // 0-9
                    else if (next >= 65 && next <= 70)
                        iClr = (next - 65) + 10; // a-f
                    else if (next >= 97 && next <= 102)
                        iClr = (next - 97) + 10;

                    if (iClr >= 0)  // they did indeed set one lol
                    {
                        Color apply = SystemColors.Colors[iClr];
                        cylons[0] = cylons[1] = cylons[2] = cylons[3] = apply;
                    }
                    ++i; // skip one byte
                }
            }
            else
            {
                // The pen advances before the quad is drawn, so this quad uses the position
                // captured in _texX above.
                t += fontData.GetAdvance(b); // advance head
                if (b <= (byte)' ') // skip render for certain things
                {
                    if (b == (byte)' ') continue; // simple skip
                    else if (b == (byte)'\n') // change lines
                    {
                        t = 0f; ++lineNum;
                        continue;
                    }
                    else if (b == (byte)'\t') // horizontal tab 
                    {
                        // A newline resets the pen before its own advance matters, while a tab
                        // replaces the pen with the tab stop computed from the already advanced
                        // position.
                        t = fontData.GetTabAdvance(t);
                        continue;
                    }
                }

                // set uv rect for quad step
                Rect uvRect = fontData.GetUVRect(b);

                // generate quad
                verts[vIdx] = new Vector3(_texX + fontData.rect.xMin, _texY + fontData.rect.yMax, 0.0f);
                // Vertex order is top-left, top-right, bottom-left, bottom-right despite the
                // names; triOrder relies on exactly this order.
                verts[ntl] = new Vector3(_texX + fontData.rect.xMax, _texY + fontData.rect.yMax, 0.0f);
                verts[ntr] = new Vector3(_texX + fontData.rect.xMin, _texY + fontData.rect.yMin, 0.0f);
                verts[nbl] = new Vector3(_texX + fontData.rect.xMax, _texY + fontData.rect.yMin, 0.0f);

                normals[vIdx] = normals[ntl] = normals[ntr] = normals[nbl] = normal;

                uv[vIdx] = new Vector2(uvRect.xMin, uvRect.yMax);
                uv[ntl] = new Vector2(uvRect.xMax, uvRect.yMax);
                uv[ntr] = new Vector2(uvRect.xMin, uvRect.yMin);
                uv[nbl] = new Vector2(uvRect.xMax, uvRect.yMin);

                cols[vIdx] = cylons[0];
                cols[ntl]  = cylons[1];
                cols[ntr]  = cylons[2];
                cols[nbl]  = cylons[3];

                // connect faces
                int triIdx = quadIdx * 6;
                faces[triIdx]       = vIdx + triOrder[0];
                faces[triIdx + 1]   = vIdx + triOrder[1];
                faces[triIdx + 2]   = vIdx + triOrder[2];
                faces[triIdx + 3]   = vIdx + triOrder[3];
                faces[triIdx + 4]   = vIdx + triOrder[4];
                faces[triIdx + 5]   = vIdx + triOrder[5];

                // Bulky bookkeeping
                vIdx += 4; ntl += 4; ntr += 4; nbl += 4;
                ++quadIdx;
            }
        }

        // Arrays are sized for every byte, so skipped spaces, newlines and colour codes leave
        // zeroed vertices and degenerate triangles at the end rather than a shorter mesh.
        return new Mesh
        {
            vertices    =   verts,
            triangles   =   faces,
            uv          =   uv,
            colors      =   cols,
            normals     =   normals
        };
    }
}
