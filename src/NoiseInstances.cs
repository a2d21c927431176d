/*
 * Exposes three shared noise graphs built from NoiseModulesGlobal when the class is first
 * initialized: white noise, caves, and a biome fractal at frequency 1.
 */
using AccidentalNoise;
using UnityEngine;

public static class NoiseInstances {

    private static NoiseBase whiteInstance;
    public static NoiseBase White = whiteInstance ?? (whiteInstance = NoiseModulesGlobal.WhiteNoise());

    private static NoiseBase caveInstance;
    public static NoiseBase Cave = caveInstance ?? (caveInstance = NoiseModulesGlobal.Caves());

    private static NoiseBase mushroomInstance;
    public static NoiseBase MushroomCave = mushroomInstance ?? (mushroomInstance = NoiseModulesGlobal.BiomeFractal(1));

}
