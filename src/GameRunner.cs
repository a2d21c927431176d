/*
 * Unity component that drives the shared Game instance on every frame.
 */
using UnityEngine;

public class GameRunner : MonoBehaviour {

	private Game Game;

	void Start() {
		Game = Game.Instance;
	}

	void Update() {
		// If Game.Instance was null at Start, frames pass without updating anything.
		Game?.Update();
	}
}
