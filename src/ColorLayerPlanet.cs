/*
 * A map-backed color layer that only adds a constructor which loads one resource path.
 */
using System;
using UnityEngine;

public class ColorLayerPlanet : ColorLayerBasic {
	public ColorLayerPlanet( ColorLayer fallback ) : base(fallback) {
	}

	public ColorLayerPlanet( String path, ColorLayer fallback = null ) : base(fallback) {
		Load(path);
	}
}
