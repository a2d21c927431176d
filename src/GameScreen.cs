/*
 * Tracks the window size against a fixed 640×360 virtual resolution and works out the scale and
 * the window rectangle again when the size changes. Init must run before Scale is read; until then
 * Scale is zero.
 */
using UnityEngine;

public static class GameScreen {
	public const int W = 640;
	public const int H = 360;
	public const int PPU = 16; // pixelsPerUnit

	public static int ScreenW { get; private set; }
	public static int ScreenH { get; private set; }
	public static Vector2 Scale { get; private set; }
	public static Rect ScreenRect { get; private set; }
	public static Rect PixelRect { get; } = new Rect(0, 0, W, H);

	public static void Init() {
		Apply();
	}
	public static void Update() {
		// The values are worked out again only when the size has changed since the last Apply.
		if( Screen.width != ScreenW || Screen.height != ScreenH ) {
			Apply();
		}
	}

	public static void Apply() {
		ScreenW = Screen.width;
		ScreenH = Screen.height;
		// A 1920×1080 window gives a Scale of about (0.333, 0.333).
		Scale = new Vector2((float)W / Screen.width, (float)H / Screen.height);
		ScreenRect = new Rect(0, 0, Screen.width, Screen.height);
	}
}
