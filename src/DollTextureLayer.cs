/*
 * Loads a layer's texture and maps each colour in its ramp pixels to the colour the world's colour
 * provider gives at the player's block position. The ramps start at pixel (248, 144). Each ramp
 * name gets one row below the previous one, with up to four pixels in it. Translator then returns
 * the mapped colour, or the input colour unchanged when it has no mapping.
 */
using System.Collections.Generic;
using UnityEngine;

public class DollTextureLayer
{
	private static Vector2Int ColorPos = new Vector2Int(248, 144);
	public IDollLayer DollLayer { get; }
	public TextureData Texture { get; private set; }
	private Dictionary<Color32, Color32> translator = new Dictionary<Color32, Color32>();
    
    public DollTextureLayer(EntityPlayer player, IDollLayer dollLayer)
	{
		DollLayer = dollLayer;
		Actualize(player);
	}

	public bool UsesPart(PaperDoll.DollPart dollPart)
	{
		return DollLayer.UsesPart(dollPart);
	}

	public Color32 Translator(Color32 color)
	{
		if (translator.TryGetValue(color, out var mapped))
		{
			return mapped;
		}

		return color;
	}

	private void Actualize(EntityPlayer player)
	{
		var textureName = DollLayer.AssetName;

		Texture = new TextureData(TextureHelper.LoadTexture(textureName));

		var pixels = Texture.Pixels;
		var width = Texture.Width;
		var height = Texture.Height;

		ColorCollector colors = new ColorCollector(vertexCount: 1, colorCount: 4, rampCount: 1);

		// The y coordinate is flipped against the height. With height 256 the first ramp starts in
		// row 111, at index 111 * width + 248.
		var index = (height - 1 - ColorPos.y) * width + ColorPos.x;

		int dy = 0;
		
		foreach (var colorRampName in DollLayer.ColorRampNames)
		{
			int colorId = ColorIDRegistry.GetColorID(colorRampName);
			player.World.ColorProvider.GetColor(player.BlockPos, colorId, colors, ColorCollector.SetOp, 0);
			var rampIndex = index + dy * width;
			for (int i = 0; i < 4; i++)
			{
				var oldColor = pixels[rampIndex + i];

				// A pixel with alpha 15 or less ends that ramp early, so its remaining entries
				// stay unmapped.
				if (oldColor.a <= 0xf)
				{
					break;
				}

				var newColor = colors.colors[0, i, 0];
			    newColor.a = 255;

				translator[oldColor] = newColor;
			}

			dy++;
		}
	}
}
