/*
 * An IController with no input: every input reads false, zero, null or a new MotionAxes, and
 * Update and Tick do nothing. The shared instance can be handed to any controllable that needs a
 * controller but should receive no input.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class NullController : IController
    {
        public MotionAxes Motion => new MotionAxes();

        public bool JumpDown => false;
        public bool JumpUp => false;

        public bool Sneak => false;

        public float LookAngle => 0f;

        public bool Primary => false;
        public bool Secondary => false;

        public bool Grab => false;
        public bool Drop => false;
        public bool Use => false;
        public bool Reload => false;
        public bool Vocalize => false;

        public bool Inventory => false;
        public bool Escape => false;

        public bool Higher => false;
        public bool Lower => false;
        public bool Diagnostics => false;
        public bool Diagnostics2 => false;
        public bool Diagnostics3 => false;

        public int? HotbarKey => null;
        public int ScrollWheel => 0;

        public PointerBase Pointer => nullPointer;

        /// <summary>
        /// Reading Controllable always gives null; setting it only points the given controllable's
        /// Controller at this object and stores nothing.
        /// </summary>
        public IControllable Controllable { get => null; set => value.Controller = this; }

        public bool DisplayWorldInfo => false;

        public Dir FaceDir => Dir.Right;

        public static readonly NullController instance = new NullController();
        /// <summary>
        /// Its base WorldPos returns the controllable's own position, so GetLookAngle gives 0.
        /// </summary>
        public static readonly PointerBase nullPointer = new PointerBase();

        public void Update()
        {
        }

        public void Tick()
        {
        }

        public bool IsNull => true;
    }
}
