using UnityEngine;

public class ColorLayerDefault : ColorLayerBasic {
	// static: getInstance
	private static ColorLayerDefault instance;
	/// <summary>
	/// Created lazily on first access and loads every asset under Colors/Default.
	/// </summary>
	public static ColorLayerDefault Instance => instance ?? (instance = MakeInstance());

	public ColorLayerDefault( ColorLayer fallback ) : base(fallback) {
		LoadAll("Colors/Default");
	}

	// Falls back to a static white layer.
	private static ColorLayerDefault MakeInstance() {
		// Colors not listed end on white.
		return new ColorLayerDefault(new ColorLayerStatic(ColorHelper.white));
	}
}
