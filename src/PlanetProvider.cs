/*
 * Holds a single Planet, created with the provider and exposed read-only.
 */
using UnityEngine;

public class PlanetProvider : IPlanetProvider
{
    public Planet Planet { get; } = new Planet();

    public PlanetProvider()
    {
      
    }
}
