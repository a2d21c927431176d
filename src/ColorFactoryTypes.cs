/// <summary>
/// Four color factory kinds, STATIC 0 through GREY 3.
/// </summary>
public enum ColorFactoryTypes
{
	STATIC,
	ARRAY,
	CRUNCH,
	GREY
}
