/*
 * Base climate for a zone: it holds the seed, registers the default parallax layers, builds a
 * BiomeProvider and picks a biome for each block. Subclasses override SetupBiomes and GetBiome.
 * CreateBiomeProvider runs SetupBiomes before SetSeedToNoise, and the default GetBiome returns the
 * first registered biome.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using AccidentalNoise;
using JetBrains.Annotations;
using UnityEngine;

public class ZoneClimate
{
    public uint seed;

    public ZoneClimate(uint seed)
    {
        this.seed = seed;
    }

    [PublicAPI]
	public virtual void AddParallaxes(SceneryManager s)
	{
		s.AddParallaxLayer("1", 1f / 32f).YOffset = 0f;
		s.AddParallaxLayer("2", 0.0625f).YOffset = -2.2f;
		s.AddParallaxLayer("canyon", 0.125f).YOffset = -2.2f;
		s.AddParallaxLayer("3", 0.5f).YOffset = 0f;
		// The dirt layer gets DirtCameraTransform instead of a fixed YOffset.
		s.AddParallaxLayer("dirt_transition", 0.8f).Transform = DirtCameraTransform;
	}

    public Vector2 DirtCameraTransform(Transform camTransform)
    {
        float camX = camTransform.position.x;
        float parallaxFactor = 0.8f;
        float remainingFactor = 1f - parallaxFactor;
        float offsetX = camX * remainingFactor;
        float tileWidth = 40f;
        // Snaps to whole 40-unit tiles, rounding away from zero once past three quarters of a
        // tile. With camX 100, offsetX is 20 and tiles is (int)(2.0 + 0.75) = 2, so x ends at 100.
        int tiles = (int)(camX * parallaxFactor / tileWidth + ((offsetX >= 0f) ? 0.75f : (-0.75f)));
        offsetX += (float)tiles * tileWidth;
        // Below camera y -14.5 the layer follows the camera 8.5 units higher; otherwise it stays
        // at -7.5.
        float y = ((camTransform.transform.position.y < -14.5f) ? (camTransform.transform.position.y + 8.5f) : (-7.5f));
        return new Vector3(offsetX, y);
    }

	[PublicAPI]
	public virtual void SetupBiomes(BiomeProvider bp)
	{
	}

	[PublicAPI]
	public virtual BiomeProvider CreateBiomeProvider()
	{
		BiomeProvider biomeProvider = new BiomeProvider(this);
		SetupBiomes(biomeProvider);
		biomeProvider.SetSeedToNoise();
		return biomeProvider;
	}

    public virtual Biome GetBiome(BiomeProvider bp, List<NoiseBase> noises, BlockPos pos)
    {
        return bp.biomes[0];
    }

    public Texture2D CreateNoiseTexture(NoiseBase noiseBase, int width, int height)
    {
        Texture2D texture = new Texture2D(width, height);
        texture.filterMode = FilterMode.Point;
        for (int i = 0; i < texture.width; i++)
        {
            for (int j = 0; j < texture.height; j++)
            {
                // Shifting by height/2 makes the rows sample noise y from -height/2 to height/2 -
                // 1, centred on zero.
                float value = (float)noiseBase.Get(i, j - height / 2);
                Color color = new Color(value, value, value);
                texture.SetPixel(i, j, color);
            }
        }

        texture.Apply();
        return texture;
    }
}
