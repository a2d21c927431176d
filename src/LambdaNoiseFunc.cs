/*
 * Noise callback evaluated at x, y on a NoiseBase, with extra arguments passed as params.
 */
using AccidentalNoise;

public delegate double LambdaNoiseFunc(NoiseBase noiseBase, double x, double y, params object[] o);
