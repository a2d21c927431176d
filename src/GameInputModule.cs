using UnityEngine;
using UnityEngine.EventSystems;

public class GameInputModule : StandaloneInputModule {
	protected override void Start() {
		// Scale pointer input to the game resolution.
		base.inputOverride = (BaseInput)base.gameObject.AddComponent<GameBaseInput>();
	}
}
