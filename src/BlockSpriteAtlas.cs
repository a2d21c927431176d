using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// The block textures, packed in the sprite atlas "BlockTextures": each block's sprite area by
/// name, and one material per shader drawing the chunk meshes with that texture.
/// </summary>
public static class BlockSpriteAtlas
{
    private static readonly Dictionary<string, RectInt> rects = new Dictionary<string, RectInt>();
    private static readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();
    private static Texture2D texture;

    public static void Init()
    {
        rects.Clear();
        materials.Clear();
        SpriteAtlas atlas = Resources.Load<SpriteAtlas>("BlockTextures");
        Sprite[] sprites = new Sprite[atlas.spriteCount];
        atlas.GetSprites(sprites);
        texture = sprites.Length > 0 ? sprites[0].texture : new Texture2D(1, 1);
        foreach (Sprite sprite in sprites)
        {
            // Sprites taken from an atlas are named "name(Clone)".
            Rect r = sprite.textureRect;
            rects[sprite.name.Split('(')[0]] = new RectInt((int)r.x, (int)r.y, (int)r.width, (int)r.height);
        }
    }

    /// <summary>
    /// The atlas does not change once built, so there is nothing to do each frame.
    /// </summary>
    public static void Update()
    {
    }

    public static bool HasSprite(string name) => rects.ContainsKey(name);

    /// <summary>
    /// Pixel area of a sprite in the atlas texture; an unknown name gives an empty area.
    /// </summary>
    public static RectInt GetRect(string name) => rects.TryGetValue(name, out RectInt rect) ? rect : new RectInt();

    /// <summary>
    /// Icon for a pixel area of the atlas texture.
    /// </summary>
    public static Icon GetIcon(Rect pixels) => new Icon(new Rect(pixels.x / texture.width, pixels.y / texture.height, pixels.width / texture.width, pixels.height / texture.height));

    public static MeshRenderer AddMeshRenderer(GameObject meshObject, string shaderName)
    {
        if (!materials.TryGetValue(shaderName, out Material material))
        {
            materials[shaderName] = material = new Material(Shader.Find(shaderName)) { mainTexture = texture };
        }
        var renderer = meshObject.AddComponent<MeshRenderer>();
        renderer.sharedMaterial = material;
        return renderer;
    }
}
