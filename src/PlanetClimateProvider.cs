/*
 * Creates one PlanetClimate on first read and returns that object thereafter.
 */
using UnityEngine;

public class PlanetClimateProvider : IPlanetClimateProvider {
    PlanetClimate climate;
    public PlanetClimate Climate => climate ?? (climate = new PlanetClimate());
    public PlanetClimateProvider() { }
}
