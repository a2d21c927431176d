/*
 * Holds weighted tags placed along a one-dimensional gradient and turns them into a normalized tag
 * list for a position. The Normalize methods treat each position.x as a width, replace it with the
 * running total, then scale those totals; GetValues blends the tags whose outer radius reaches the
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class SpawnDataGradient
{
    public List<WeightedTag> weightedTags = new List<WeightedTag>();


    public void Add(WeightedTag tag) {
        weightedTags.Add(tag);
    }
	
	/// <summary>
	/// Needs at least one tag. Widths [2,3,5] become totals [2,5,10]; subtracting the first width 2
	/// and dividing by 10-2 = 8 gives [0, 0.375, 1], so the first tag sits at 0 and the last at 1.
	/// </summary>
	public void NormalizePosition01() {

		float minPos = 0;
		float maxPos = 0;

		minPos = weightedTags[0].spawnData.position.x;

		for (int i = 0; i < weightedTags.Count; i++) {
			float offset = maxPos;
			maxPos += weightedTags[i].spawnData.position.x;
			weightedTags[i].spawnData.position.x += offset;
		}

		maxPos -= minPos;

		for (int i = 0; i < weightedTags.Count; i++) {
			weightedTags[i].spawnData.position = new Vector2((weightedTags[i].spawnData.position.x - minPos) / maxPos,
					weightedTags[i].spawnData.position.y);
		}
	}

	/// <summary>
	/// Totals are divided by the grand total plus value: [2,3,5] with value 10 become [2,5,10]/20 =
	/// [0.1, 0.25, 0.5].
	/// </summary>
	public void NormalizePositionAddValue(int value) {
		float maxPos = 0;

		for (int i = 0; i < weightedTags.Count; i++) {
			float offset = maxPos;
			maxPos += weightedTags[i].spawnData.position.x;
			weightedTags[i].spawnData.position.x += offset;
		}

		maxPos += value;

		for (int i = 0; i < weightedTags.Count; i++) {
			weightedTags[i].spawnData.position = new Vector2(weightedTags[i].spawnData.position.x / maxPos,
					weightedTags[i].spawnData.position.y);
		}
	}

	/// <summary>
	/// Totals are divided by value alone, so positions stay within 0..1 only when value is at least
	/// the sum of widths.
	/// </summary>
	public void NormalizePositionMaxValue(int value) {
		float maxPos = 0;

		for (int i = 0; i < weightedTags.Count; i++) {
			float offset = maxPos;
			maxPos += weightedTags[i].spawnData.position.x;
			weightedTags[i].spawnData.position.x += offset;
		}

		for (int i = 0; i < weightedTags.Count; i++) {
			weightedTags[i].spawnData.position = new Vector2(weightedTags[i].spawnData.position.x / value,
					weightedTags[i].spawnData.position.y);
		}
	}

	public WeightedTagList GetValues(string baseName, float gradientPos) {
		Dictionary<string, WeightedTag> mappedTags = new Dictionary<string, WeightedTag>();
        float weight = 0;
		int count = 0;
		// At most four tags in range are taken, in list order, counting even those whose weight is
		// 0 at the edge of their radius.
		int max = 4;

        if (weightedTags.Count > 0) {
            for (int i = 0; i < weightedTags.Count; i++) {
                if (Mathf.Abs(weightedTags[i].spawnData.position.x - gradientPos)
                    <= weightedTags[i].spawnData.radius.y) {
                    float wght = weightedTags[i].spawnData.GetWeight(gradientPos);
                    weight += wght;
                    if (mappedTags.ContainsKey(weightedTags[i].name)) {
                        mappedTags[weightedTags[i].name].weight += wght;
                    } else {
                        mappedTags.Add(weightedTags[i].name, new WeightedTag(weightedTags[i].name, wght, 0));
                    }
					count++;
					if (count >= max) break;
                }
            }
        }

        // Weights are made to sum to 1. A shortfall goes to baseName, so 0.3 and 0.2 add 0.5 of
        // base. An excess is scaled down, so 1.5 and 0.5 become 0.75 and 0.25. With no tag in
        // range, baseName gets weight 1.
        if (weight < 1) {
			if (!mappedTags.ContainsKey(baseName)) {
				mappedTags.Add(baseName, new WeightedTag(baseName, 1 - weight, 0));
			} else {
				mappedTags[baseName].weight += (1 - weight);
			}
			weight = 1;
        } else if (weight > 1) {
			float mul = 1 / weight;
			foreach (var tag in mappedTags) {
				tag.Value.weight *= mul;
			}
		}
        return new WeightedTagList(mappedTags.Values.ToList());
    }
}
