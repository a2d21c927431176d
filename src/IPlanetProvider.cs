/// <summary>
/// Exposes the Planet of the object that implements it.
/// </summary>
public interface IPlanetProvider
{
	Planet Planet { get; }
}
