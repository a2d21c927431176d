/// <summary>
/// Wearable categories: Clothing 0, Skin 1, Hair 2.
/// </summary>
public enum WearableType
{
	Clothing,
	Skin,
	Hair
}
