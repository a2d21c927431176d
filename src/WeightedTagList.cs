using System.Collections.Generic;
using PCGSharp;


public class WeightedTagList
{
	/// <summary>
	/// List of weighted tags
	/// </summary>
	public List<WeightedTag> weightedTags;

	public WeightedTagList() {
		weightedTags = new List<WeightedTag>();
	}

	public WeightedTagList(List<WeightedTag> weightedTags) {
        this.weightedTags = weightedTags;
    }

    /// <summary>
    /// Add to the Registry
    /// </summary>
	public void Add(WeightedTag tag) {
		weightedTags.Add(tag);
	}

	/// <summary>
	/// Add to the Registry
	/// </summary>
	public void Add(string name, float weight) {
		for (int i = 0; i < weightedTags.Count; i++) {
			if (weightedTags[i].name == name) {
				weightedTags[i].weight += weight;
				return;
			}
		}
		weightedTags.Add(new WeightedTag(name, weight, 0));
	}

	/// <summary>
	/// Roll an item and return
	/// </summary>
	public WeightedTag Roll(PcgExtended r) {
        WeightedTag value = weightedTags[RollMath.Roll(weightedTags, r)];
        value.Decay();
		return value;
	}

	/// <summary>
	/// Roll an item and decay return
	/// </summary>
	public WeightedTag Roll(PcgExtended r, bool decay) {
		WeightedTag value = weightedTags[RollMath.Roll(weightedTags, r)];
		if (decay) value.Decay();
        return value;
    }
}
