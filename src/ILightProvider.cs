/// <summary>
/// Supplies a LocalLight for the object that implements it.
/// </summary>
public interface ILightProvider
{
	LocalLight GetLocalLight();
}
