/*
 * Computes a color from a local light and a Vector2 delta.
 */
using UnityEngine;

public interface ILightEffect
{
	Color GetColor(LocalLight light, Vector2 delta);
}
