/*
 * Precomputes a region gradient as evenly spaced weighted tag lists, then answers any lookup by
 * linearly blending the two nearest samples instead of querying the gradient again.
 */
using UnityEngine;

public class BakedTagGradient
{
    public WeightedTagList[] weightedTagLists;

    private float count;

    public BakedTagGradient(int resolution, RegionGradient biomeGradient) {
        count = resolution;
        weightedTagLists = new WeightedTagList[resolution];
        for (int i = 0; i < resolution; i++) {
            // Samples sit at i/(resolution-1), so the last one sits at 1.
            weightedTagLists[i] = biomeGradient.GetValuesAsRegion(resolution > 1 ? i / (double)(count - 1) : 0);
        }
    }

    public WeightedTagList Get(double gradientPos) {
        // The end points return the stored sample itself, not a copy, so changing its weights
        // changes the baked data.
        if (gradientPos == 0) return weightedTagLists[0];
        if (gradientPos == 1) return weightedTagLists[weightedTagLists.Length - 1];

        WeightedTagList list = new WeightedTagList();

        // gradientPos is expected in 0..1. Example: count 5 and gradientPos 0.3 give 0.3*4 = 1.2,
        // so index 1 and offset 0.2; the result is sample 1's weights times 0.8 plus sample 2's
        // times 0.2, merged by name.
        int index = Mathf.FloorToInt((float) (gradientPos * (count - 1))); 

        float offset = (count - 1) * (float) gradientPos - index;

        for (int i = 0; i < weightedTagLists[index].weightedTags.Count; i++) {
            list.Add(weightedTagLists[index].weightedTags[i].name, weightedTagLists[index].weightedTags[i].weight * (1 - offset));

		}

        if (offset > 0) {
            for (int i = 0; i < weightedTagLists[index + 1].weightedTags.Count; i++) {
                list.Add(weightedTagLists[index + 1].weightedTags[i].name, weightedTagLists[index + 1].weightedTags[i].weight * offset);

            }
        }

        return list;
    }
}
