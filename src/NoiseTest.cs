using UnityEngine;
using AccidentalNoise;

public class NoiseTest : MonoBehaviour {
    private const int Width = 640;
    private const int Height = 360;

    void Start () {
        NoiseLib.Init();
        NoiseBase terrainMap = CreateNoise();
        terrainMap.SetSeed(10000); // optional
        CreateTexture(terrainMap);
    }

    /**
     * Visualization for the mapping function. Will temprorarily
     * create a new GameObject with an attached SpriteRenderer
     * using a dynamically created Texture containing each noise
     * pixel.
     **/
    void CreateTexture(NoiseBase module) {
        var obj = new GameObject { name = "Noise Texture" };
        var sr = obj.AddComponent<SpriteRenderer>();
        // At 16 pixels per unit, 640x360 pixels span 40x22.5 world units.
        var sprite = TextureHelper.CreateSprite("noise", Width, Height);
        sr.sprite = sprite;
        var texture = sprite.texture;
        for (int x = 0; x < texture.width; x++) {
            for (int y = 0; y < texture.height; y++) {
                // Subtracting 180, half of Height, samples rows -180 to 179, so noise y=0 sits
                // mid-picture.
                float val = (float) module.Get(x, y-180);
                // Values outside 0..1 saturate to black or white when stored as 8-bit color.
                Color col = new Color(val, val, val);
                texture.SetPixel(x, y, col);
            }
        }
        texture.Apply();
    }

    /**
     * This determines the type of noise creations.
     * Examples are in the NoiseModules class.
     **/
    public NoiseBase CreateNoise() {
        return NoiseModules.Mountains1();
    }

    /**
     * Saves module in a file, use this to store modules
     * you would like to bring back into the game (NoiseLoader)
     **/
    void SaveNoise(NoiseBase module) {
        NBTCompound compound = new NBTCompound();
        module.WriteNBTCompound(compound);
        // LoadNoise reads back this same path.
        NBTHelper.Write(compound, "/home/user/test.nbt", NBTCompressionType.zlib);
    }

    /**
     * Loads up a noise generator from a file, currently unused.
     **/
    NoiseBase LoadNoise() {
        NBTCompound compound = NBTHelper.Read("/home/user/test.nbt");
        return NoiseBase.LoadFromNBTCompound(compound);
    }
}
