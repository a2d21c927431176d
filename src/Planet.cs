/*
 * A planet owns a Zone created with itself as provider and a default orientation. During
 * construction it takes its climate once from a newly created PlanetClimateProvider.
 */
using UnityEngine;

public class Planet : IZoneProvider {
    public Zone Zone { get; }
    public PlanetClimate Climate;
    public PlanetOrientation Orientation = new PlanetOrientation();

    private IPlanetClimateProvider PlanetClimateProvider;

    public Planet() {
        Zone = new Zone(this);

        this.PlanetClimateProvider = CreatePlanetClimateProvider();
        this.Climate = this.PlanetClimateProvider.Climate;
    }

    private IPlanetClimateProvider CreatePlanetClimateProvider() {
        return new PlanetClimateProvider();
    }
}
