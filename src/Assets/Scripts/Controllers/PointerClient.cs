/*
 * Pointer that follows the local mouse: Update scales the screen position, converts it to a world
 * point through the game camera and caches it, and WorldPos returns that cache whatever
 * controllable is passed.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class PointerClient : PointerBase
    {
        private Vector2 worldPos;
        public override void Update()
        {
            Camera cam = Game.GameObjects.Cam;

            Vector2 mousePos = (Vector2)Input.mousePosition * GameScreen.Scale;

            worldPos = cam.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, cam.nearClipPlane));
        }

        public override Vector2 WorldPos(IControllable controllable) => worldPos;

        public Vector2 ScreenPos(IControllable controllable) => Game.GameObjects.Cam.WorldToScreenPoint(WorldPos(controllable));
    }
}
