using PCGSharp;
using System;
using UnityEngine;

/// <summary>
/// A named measured value, compared against RangedTag entries with the same name.
/// </summary>
public struct ValueTag
{
    public string name;
    public float value;

    public ValueTag(string name, float value) {
        this.name = name;
        this.value = value;
    }
}
/// <summary>
/// Represents a single weighted tag
/// </summary>

[Serializable]
public class WeightedTag : IRoll
{
	public string name;
    /// <summary>
    /// Weight/Probility of the tag
    /// </summary>
    public float weight;
    /// <summary>
    /// Weight/Probility decay
    /// </summary>
    public float weightDecay;
	/// <summary>
	/// Content to store in a tag
	/// </summary>
	public object content;
	/// <summary>
	/// Spawn Data
	/// </summary>
    public SpawnData spawnData;

	/// <summary>
	/// Stored and passed along on clone; this class never calls it.
	/// </summary>
	public DelTagFunction function;

    public float Chance {
        get { return weight; }
        set { weight = value; }
    }

    /// <summary>
    /// spawnData stays null with this constructor, so Clone would throw on tags made this way.
    /// </summary>
    public WeightedTag(string name, float weight, float weightDecay) {
        this.name = name;
        this.weight = weight;
        this.weightDecay = weightDecay;
    }

	public WeightedTag(string name, float weight, float weightDecay, DelTagFunction function) {
        this.name = name;
        this.weight = weight;
        this.weightDecay = weightDecay;
		this.function = function;
	}

	public WeightedTag(string name, float weight, float weightDecay, SpawnData spawnData) {
		this.name = name;
		this.weight = weight;
		this.weightDecay = weightDecay;
		this.spawnData = spawnData;
    }

	public WeightedTag(string name, float weight, float weightDecay, SpawnData spawnData, DelTagFunction function) {
        this.name = name;
        this.weight = weight;
        this.weightDecay = weightDecay;
        this.spawnData = spawnData;
		this.function = function;
	}

	/// <summary>
	/// Applies Weight/Probility Decay
	/// </summary>
	public void Decay() {
        // Multiplicative, so a decay of 0 removes the tag from all later rolls and 1 leaves it
        // unchanged.
        weight *= weightDecay;
    }

	/// <summary>
	/// Unboxing casts must match the exact stored type; an int in content read through GetFloat
	/// throws.
	/// </summary>
	public int GetInt() {
		return (int)content;
	}

	public double GetDouble() {
		return (double)content;
	}

    public float GetFloat() {
        return (float)content;
    }

	/// <summary>
	/// Returns a copy of this instance
	/// </summary>
	/// <returns>The clone.</returns>
	public WeightedTag Clone() {
		return new WeightedTag(name, weight, weightDecay, spawnData.Clone(), function) { content = content };
	}

	/// <summary>
	/// Returns a copy of this instance with gradient normalized spawndata
	/// </summary>
	/// <returns>The clone.</returns>
	public WeightedTag Clone(float gradientDivision, float gradientOffset) {
		return new WeightedTag(name, weight, weightDecay, spawnData.Clone(gradientDivision, gradientOffset), function) { content = content };
	}
}
