/*
 * Turns the world's sky, fog and parallax colours into time-of-day colours. Each colour is read
 * once at the world origin, then darkened and night-tinted by the planet's night factor. UpdateSky
 * pushes the sky colour to the main camera and the night factor to a global shader float, both at
 * construction and on every Tick.
 */
using UnityEngine;
public class EnvironmentColorProvider
{
	public World World { get; private set; }

	private readonly int SkyColorID = ColorIDRegistry.GetColorID("sky");
	private readonly int FogColorID = ColorIDRegistry.GetColorID("fog");
	private readonly int ParallaxColorID = ColorIDRegistry.GetColorID("parallax");
	/// <summary>
	/// World is assigned before UpdateSky because UpdateSky reads the night factor through
	/// World.Zone. It also needs Camera.main to exist at this point.
	/// </summary>
	public EnvironmentColorProvider(World world)
	{
	    this.World = world;
		UpdateSky();
	}
	public void Tick()
	{		
		UpdateSky();
	}
	public void UpdateSky()
	{
		Camera.main.backgroundColor = SkyColor;
		Shader.SetGlobalFloat("_NightFactor", NightFactor);
	}	
	public float NightFactor
	{
		get
		{
		    return World.Zone.Planet.Orientation.NightFactor;
		}
	}
	public float DayFactor
	{
		get
		{
			return 1f - NightFactor;
		}
	}
	public Color SkyColor
	{
		get
		{
			// The sky fades 1.4 times as fast as the night factor. At night 0.5 the scale is 1 -
			// 0.7 = 0.3, and from about 0.714 upward it clamps to 0.
			return GetColor(SkyColorID) * Mathf.Clamp((1f - NightFactor * 1.4f), 0f, 1f);
		}
	}
	public Color FogColor
	{
		get
		{
			// Fog keeps 40% brightness at full night (1 - 0.6); parallax below keeps 15%.
			return AdjustForNightColor(GetColor(FogColorID), NightFactor) * (1f - NightFactor * 0.6f);
		}
	}
	public Color SkyFogColor
	{
		get
		{
			return AdjustForNightColor(GetColor(FogColorID), NightFactor) * Mathf.Clamp(1f - NightFactor, 0f, 1f);
		}
	}
	public Color ParallaxColor
	{
		get
		{
			return AdjustForNightColor(GetColor(ParallaxColorID), NightFactor) * (1f - NightFactor * 0.85f);
		}
	}	
	/// <summary>
	/// Uses a 1x1x1 collector and always queries BlockPos.ORIGIN with ramp index 0. These
	/// environment colours therefore do not vary with the viewer's position.
	/// </summary>
	private Color GetColor(int ColorID)
	{
		ColorCollector collector = new ColorCollector(1, 1, 1);
	    World.GetColor(BlockPos.ORIGIN, ColorID, collector, ColorCollector.SetOp, 0);
		return collector.colors[0, 0, 0];
	}	
	/// <summary>
	/// Grey is the midpoint of the lowest and highest channels: for (0.2, 0.6, 1.0) it is 0.6. The
	/// colour moves toward a blue-tinted grey, then 20% toward plain grey, and is dimmed by 0.9.
	/// The final Lerp by nightFactor means a factor of 0 returns the input colour, with only alpha
	/// forced to 1.
	/// </summary>
	public Color AdjustForNightColor(Color color, float nightFactor)
	{
		color.a = 1;
		Color grey = Color.white * ((Mathf.Min(color.r, Mathf.Min(color.g, color.b)) + Mathf.Max(color.r, Mathf.Max(color.g, color.b))) * 0.5f);
		float greyShare = 0.2f;
		float dimming = 0.9f;
		Color nightTint = new Color(0.2f, 0.4f, 1f);
		Color a = Color.Lerp(color, grey * nightTint, nightFactor);
		a = Color.Lerp(a, grey, greyShare);
		a *= dimming;
		return Color.Lerp(color, a, nightFactor);
	}
}
