/*
 * Wearable with its doll layers and its WearableType category.
 */
using System.Collections.Generic;

public interface IWearable
{
	List<IDollLayer> DollLayers { get; }

	WearableType WearType { get; }
}
