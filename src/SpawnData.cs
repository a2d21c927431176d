/*
 * Describes where a weighted tag applies along a gradient: a position, an inner and outer radius
 * in radius.x and radius.y, and an intensity that scales the resulting weight.
 */
using System;
using UnityEngine;

/// <summary>
/// Spawn Data
/// </summary>
[Serializable]
public class SpawnData
{
	public GameCoord gameCoord;
	public Vector2 position = Vector2.zero;
	public Vector2 radius;
	public float intensity = 1f;   

	public SpawnData(float radius) {
		this.radius = new Vector2(0, radius);
	}

	public SpawnData(Vector2 radius) {
		this.radius = radius;
	}

	public SpawnData(Vector2 radius, float intensity) {
		this.radius = radius;
		this.intensity = intensity;
	}

	public SpawnData(float position, Vector2 radius, float intensity) {
		this.position = new Vector2(position, 0);
		this.radius = radius;
		this.intensity = intensity;
	}

	public SpawnData(Vector2 position, Vector2 radius, float intensity) {
		this.position = position;
		this.radius = radius;
		this.intensity = intensity;
	}

	public SpawnData(float position, Vector2 radius, float intensity, object value) {
        this.position = new Vector2(position, 0);
        this.radius = radius;
		this.intensity = intensity;
	}

	public SpawnData(Vector2 position, Vector2 radius, float intensity, object value) {
        this.position = position;
        this.radius = radius;
		this.intensity = intensity;
	}

	public float GetWeight(float position) {
		// Only x is compared. Weight is 1 inside the inner radius and falls linearly to 0 at the
		// outer one; with radius (1,3), a distance of 2 gives (3-2)/(3-1) = 0.5, times intensity.
		float dist = Mathf.Abs(this.position.x - position);
		float weight = Mathf.Clamp01((radius.y - dist) / (radius.y - radius.x));

		return weight * intensity;
    }

	/// <summary>
	/// Both clones reset intensity to 1.
	/// </summary>
	public SpawnData Clone() {
		return new SpawnData(radius) {
			gameCoord = gameCoord,
			position = position,
			intensity = 1,
		};
    }

	/// <summary>
	/// Divides the radius and x by division and then shifts x by offset, leaving y unchanged.
	/// </summary>
	public SpawnData Clone(float division, float offset) {
        return new SpawnData(radius / division)
		{
            gameCoord = gameCoord,
			position = new Vector2(position.x / division + offset, position.y),
			intensity = 1,
        };
    }

}
