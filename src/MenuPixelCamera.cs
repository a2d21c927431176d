/*
 * Has the main camera render into a 640×360 rectangle, then copies that to the window using point
 * filtering.
 */
using UnityEngine;

public class MenuPixelCamera : MonoBehaviour {
	private Camera mainCamera;

	private void Start() {
		this.mainCamera = Camera.main;
		this.mainCamera.pixelRect = GameScreen.PixelRect;
		// 360 / 16 / 2 gives a half-height of 11.25 units, so one world unit covers 16 virtual
		// pixels.
		this.mainCamera.orthographicSize = GameScreen.PixelRect.height / GameScreen.PPU / 2.0f;
	}

	private void OnRenderImage( RenderTexture source, RenderTexture destination ) {
		// The camera rectangle covers the whole window during the copy and is set back to 640×360
		// afterwards, ready for the next frame.
		this.mainCamera.pixelRect = GameScreen.ScreenRect;
		source.filterMode = FilterMode.Point;
		Graphics.Blit(source,destination);
		this.mainCamera.pixelRect = GameScreen.PixelRect;
	}
}
