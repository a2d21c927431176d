/// <summary>
/// Five numbered canyon layers at 0 to 4, then None at 5.
/// </summary>
public enum ColorCanyonLayers
{
	Layer1,
	Layer2,
	Layer3,
	Layer4,
	Layer5,
	None
}
