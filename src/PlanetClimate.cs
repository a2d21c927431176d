/*
 * An empty climate type with only a parameterless constructor.
 */
using UnityEngine;

public class PlanetClimate {
    public PlanetClimate() { }
}
