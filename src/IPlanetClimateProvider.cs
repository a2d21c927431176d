/// <summary>
/// Exposes the PlanetClimate of the object that implements it.
/// </summary>
public interface IPlanetClimateProvider
{
	PlanetClimate Climate { get; }
}
