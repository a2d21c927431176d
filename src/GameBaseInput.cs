/*
 * Reports the mouse position in the 640×360 game resolution instead of window pixels, by scaling
 * it with GameScreen.Scale.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GameBaseInput : BaseInput {
	private Vector2 AdjustMousePosition( Vector2 input ) {
		return input * GameScreen.Scale;
	}

	public override Vector2 mousePosition {
		get {
			return this.AdjustMousePosition(base.mousePosition);
		}
	}
}
