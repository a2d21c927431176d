/*
 * Describes a point light: its position, colour, maximum luminosity clamped to 0..16, and a power
 * fraction clamped to 0..1 whose product is the effective luminosity. Range equals the maximum
 * luminosity. The colour seen at a given offset comes from the attached effect, which starts as a
 * normal effect.
 */
using System;
using UnityEngine;

public class LocalLight
{
	public Color Color { get; set; } = Color.white;

	public Vector2 pos;

	public const float LUMMAX = 16;
	public float maxLum = 16;

	private float power = 1;

	public LocalLight(float x, float y)
	{
		pos.x = x;
		pos.y = y;
		Effect = new LightEffectNormal();
	}

	public LocalLight(Vector2 pos) : this(pos.x, pos.y)
	{
	}

	public float Range
	{
		get
		{
			return maxLum;
		}
	}
	public float MaxLum
	{
		get
		{
			return maxLum;
		}
		set
		{
			maxLum = Mathf.Clamp(value, 0, LUMMAX);
		}
	}
	public float Power
	{
		get
		{
			return power;
		}
		set
		{
			power = Mathf.Clamp01(value);
		}
	}
	public float Lum
	{
		get
		{
			return Power * MaxLum;
		}
	}

	public int K
	{
		set
		{
			Color = LightColor.TempK(value);
		}
	}

	public ILightEffect Effect { get; set; }

	public Color24 GetColor(Vector2 delta, float luminosity)
	{
		return Effect.GetColor(this, delta);

	}

	public static float CalcBrightness(float lum, float distance)
	{
		lum *= LUMMAX;
		float distFading = lum / (2 * Mathf.PI * distance * distance);
		float remoteness = lum / LUMMAX;
		float superDistFading = Mathf.Lerp(Mathf.Clamp((1f - (distance / remoteness)) * 1.5f, 0f, 1f), distFading, 0.25f);
		return superDistFading;
	}
}
