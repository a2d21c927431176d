/*
 * Drives a controllable from network state messages instead of local devices.
 * Update(MultiplayerState) loads the message's axes, persistent inputs, momentary inputs and aim.
 * It turns a change in the persistent jump bit into a one-shot down or up edge, then calls the
 * controllable's ControllerUpdate so it reads the new values. Inputs the message does not carry,
 * such as menus, hotbar, scroll and diagnostics, report false, null or zero.
 */
using Assets.Scripts.Network.Client;
using AssemblyCSharp.Assets.Scripts.Controllers;

namespace Assets.Scripts.Controllers
{
    public class NetworkedController : ControllerBase
    {
        private bool jumpDown;
        private bool jumpUp;
        private PersistentActionQueue PersistentQueue;
        private PointerNet pointer = new PointerNet();

        public override bool JumpDown => jumpDown;
        public override bool JumpUp => jumpUp;

        public override bool Sneak => PersistentQueue.Sneak;

        public override bool Primary => PersistentQueue.Primary;
        public override bool Secondary => PersistentQueue.Secondary;
        public override bool Grab => MomentaryQueue.Grab;
        public override bool Drop => MomentaryQueue.Drop;
        public override bool Use => MomentaryQueue.Use;
        public override bool Reload => MomentaryQueue.Reload;

        public override bool Vocalize => MomentaryQueue.Vocalize;

        public override bool Inventory => false;
        public override bool Escape => false;

        public override bool Higher => false;
        public override bool Lower => false;
        public override bool Diagnostics => false;
        public override bool Diagnostics2 => false;
        public override bool Diagnostics3 => false;

        public override bool DisplayWorldInfo => false;

        public override int? HotbarKey => null;
        public override int ScrollWheel => 0;

        public override PointerBase Pointer => pointer;

        public void Update(MultiplayerState message)
        {
            //pass MVP paradigm TO controllable and action
            move = new MotionAxes(message.AxesInput);

            PersistentActionQueue old = PersistentQueue;
            PersistentQueue.Raw = message.PersistentActionInputs;

            // A jump edge is recorded only when Jump differs between old and the updated queue;
            // jumpDown takes the new value and jumpUp its opposite.
            if (PersistentQueue.Jump != old.Jump)
            {
                jumpDown = PersistentQueue.Jump;
                jumpUp = !jumpDown;
            }
            ProcessJumpInputs();

            // Clearing both right after ProcessJumpInputs means JumpDown and JumpUp read true only
            // during that call, so one change yields a single edge.
            jumpDown = jumpUp = false;

            //these inputs are fired once RAW
            //they will be polled by controlled actions ONCE per TICK
            //ensure we only cache once per tick
            MomentaryQueue.Cache(message.MomentaryActionInputs);

            // The aim is stored before ControllerUpdate so the controllable sees this message's
            // pointer position.
            pointer.Pos = new UnityEngine.Vector2(message.XAimPos, message.YAimPos);
            CacheMomentaryInputs();


            Controllable.ControllerUpdate();
        }

        /// <summary>
        /// Input arrives only through Update(MultiplayerState), so the per-frame overrides do
        /// nothing.
        /// </summary>
        public override void Update()
        {
            //filler
        }

        public override bool ProcessGUIInputs()
        {
            return false;
        }

        public override void UpdateMove()
        {
            //filler
        }

        public override bool IsNull => false;

        public override bool Chat => false;
    }
}
