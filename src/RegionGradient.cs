/*
 * Merges several spawn-data gradients side by side into one baked gradient and reads weighted tags
 * from it. baseContent, cast to a string, is the name that fills any missing weight.
 */
using UnityEngine;
public class RegionGradient
{
    public object baseContent;
	public SpawnDataGradient[] spawnDataGradients;
	public SpawnDataGradient bakedSpawnDataGradient = new SpawnDataGradient();

	private float div;
	private float offset;

	private const double size = 512;

	public RegionGradient(object baseContent, params SpawnDataGradient [] spawnDataGradients) {
        this.baseContent = baseContent;
		this.spawnDataGradients = spawnDataGradients;
		div = 1f / spawnDataGradients.Length;
		offset = (spawnDataGradients.Length - 1f) / 2;

		// Gradient i's tags are cloned with Clone(div, i*div), which divides the radius by div and
		// makes x become x/div + i*div. Example with two gradients: div is 0.5, so x 0.5 in
		// gradient 1 becomes 1.5.
		for (int i = 0; i < spawnDataGradients.Length; i++) {
			for (int j = 0; j < spawnDataGradients[i].weightedTags.Count; j++) {
				bakedSpawnDataGradient.Add(
					spawnDataGradients[i].weightedTags[j]
						.Clone(div, i * div)
				);
			}
		}
	}

	public WeightedTagList GetValuesAsRegion(double gradientPos) {
		// Wraps any input into 0..1 over a period of 512, so -1 maps to 511/512.
		double pos = (((gradientPos % size) + size) % size) / size;
		return bakedSpawnDataGradient.GetValues(((string)baseContent), (float) (pos * div + offset));
	}

	public WeightedTagList GetValues(double gradientPos) {					
        return bakedSpawnDataGradient.GetValues(((string)baseContent), (float) (gradientPos * div + offset));
	}

	public WeightedTagList GetValues(float gradientPos) {
		return bakedSpawnDataGradient.GetValues(((string)baseContent), gradientPos * div + offset);
	}
}
