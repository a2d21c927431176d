/*
 * Pointer whose world position is the last Pos set, ignoring the controllable.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class PointerNet : PointerBase
    {
        public Vector2 Pos { private get; set; }

        public override Vector2 WorldPos(IControllable controllable) => Pos;
    }
}
