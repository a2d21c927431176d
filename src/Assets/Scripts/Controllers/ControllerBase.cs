/*
 * Turns raw device input into calls on one attached controllable object, and leaves subclasses to
 * say how each input is read. Update runs once per frame and handles interface keys first. If
 * those keys consume the frame, the rest is skipped. Otherwise the pointer, movement axes,
 * one-shot actions and jump edges are refreshed, and the controllable gets its ControllerUpdate.
 * One-shot actions such as grab or use are only cached during Update; Tick dispatches them later
 * and then empties the queue. The Controllable setter keeps the link two-way and points a detached
 * object at NullController.instance.
 */
using AssemblyCSharp.Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public abstract class ControllerBase : IController
    {
        /// <summary>
        /// Holds the one-shot presses recorded by CacheMomentaryInputs until Tick dispatches them
        /// and clears the queue.
        /// </summary>
        protected MomentaryActionQueue MomentaryQueue;

        protected IControllable controllable;
        /// <summary>
        /// Filled by UpdateMove on each frame the interface does not consume. Motion returns a
        /// copy, because MotionAxes is a struct.
        /// </summary>
        protected MotionAxes move;

        /// <summary>
        /// Assumes Controllable is set, because ControllerUpdate is called on it without a null
        /// check. While chat is open, or on the frame escape is pressed, the controllable gets no
        /// pointer update, no movement, no cached actions and no ControllerUpdate.
        /// </summary>
        public virtual void Update()
        {
            if (ProcessGUIInputs())
            {
                return;
            }

            Pointer.Update();

            UpdateMove();
            CacheMomentaryInputs();
            ProcessJumpInputs();
            Controllable.ControllerUpdate();
        }

        /// <summary>
        /// Returns true when the frame belongs to the interface. Escape returns at once, so hotbar,
        /// scroll or chat input in the same frame is ignored. Pressing Lower and Higher together
        /// gives -1, because Lower is checked first.
        /// </summary>
        public virtual bool ProcessGUIInputs()
        {
            if (Escape)
            {
                Controllable.InputEscape();
                return true;
            }

            var hotbarKeyCode = HotbarKey;

            if (hotbarKeyCode != null)
            {
                InputHotbarSlot((int)hotbarKeyCode);
            }

            var scroll = ScrollWheel;

            if (scroll != 0)
            {
                InputScroll(scroll);
            }

            if (Lower || Higher)
            {
                InputAdjust(Lower ? -1 : 1);
            }

            if (Diagnostics)
            {
                Game.Instance.Debug.ToggleShow();
            }
            if (Diagnostics2)
            {
                Game.Instance.LightSystem.Debug.ToggleShow();
            }
            if (Diagnostics3)
            {
                if (Game.Instance.Player is EntityPlayerClient clientPlayer)
                {
                    clientPlayer.HotbarPanel.Visible = !clientPlayer.HotbarPanel.Visible;
                }
            }


            // Chat is toggled before the Active check. The frame that opens chat therefore already
            // returns true, and the frame that closes it falls through to normal input.
            if (Chat)
            {
                Game.Instance.Chat.ToggleActive();
            }

            if (Game.Instance.Chat.Active)
            {
                return true;
            }

            // Called on every unconsumed frame, so the world info display follows the held state
            // of the button.
            Game.Instance.PlayerHandler.DisplayWorldInfo(DisplayWorldInfo);
            return false;
        }

        public void ProcessJumpInputs()
        {
            if (JumpDown)
            {
                Controllable.InputJumpDown();
            }
            if (JumpUp)
            {
                Controllable.InputJumpUp();
            }
        }

        /// <summary>
        /// Records this frame's edge-triggered presses, so they are still available when Tick runs.
        /// </summary>
        public void CacheMomentaryInputs()
        {
            MomentaryQueue.Cache(Grab, Drop, Use, Reload, Inventory, Vocalize);
        }

        /// <summary>
        /// Dispatches in a fixed order: grab, drop, use, reload, inventory, vocalize. The queue is
        /// then cleared, so a later Tick does not repeat a press unless it is cached again.
        /// </summary>
        public virtual void Tick()
        {
            if (MomentaryQueue.Grab)
            {
                InputGrab();
            }
            if (MomentaryQueue.Drop)
            {
                InputDrop();
            }
            if (MomentaryQueue.Use)
            {
                InputUse();
            }
            if (MomentaryQueue.Reload)
            {
                InputReload();
            }
            if (MomentaryQueue.Inventory)
            {
                InputInventory();
            }
            if (MomentaryQueue.Vocalize)
            {
                InputVocalize();
            }
            MomentaryQueue.Clear();
        }

        public abstract void UpdateMove();

        public IControllable Controllable
        {
            get
            {
                return controllable;
            }

            // Setting the same object again does nothing. Otherwise the old controllable is given
            // NullController.instance before the new one is linked to this controller.
            set
            {
                if (controllable != value)
                {
                    if (controllable != null)
                    {
                        controllable.Controller = NullController.instance;
                    }

                    controllable = value;

                    if (controllable != null)
                    {
                        controllable.Controller = this;
                    }
                }
            }
        }

        public virtual MotionAxes Motion
        {
            get
            {
                return move;
            }
        }

        /// <summary>
        /// Recomputed by the pointer, relative to the current controllable, each time it is read.
        /// </summary>
        public float LookAngle
        {
            get
            {
                return Pointer.GetLookAngle(Controllable);
            }
        }

        public abstract bool JumpDown { get; }

        public abstract bool JumpUp { get; }

        public abstract bool Sneak { get; }

        public abstract bool Primary { get; }

        public abstract bool Secondary { get; }

        public abstract bool Grab { get; }

        public abstract bool Drop { get; }

        public abstract bool Use { get; }

        public abstract bool Reload { get; }

        public abstract bool Inventory { get; }

        public abstract bool Vocalize { get; }

        public abstract bool Escape { get; }

        public abstract bool Higher { get; }

        public abstract bool Lower { get; }

        public abstract bool Chat { get; }

        public abstract bool Diagnostics { get; }

        public abstract bool Diagnostics2 { get; }

        public abstract bool Diagnostics3 { get; }

        public abstract bool DisplayWorldInfo { get; }

        public abstract int? HotbarKey { get; }

        public abstract int ScrollWheel { get; }

        public abstract PointerBase Pointer { get; }

        /// <summary>
        /// Thin forwarders to the controllable. They dereference the field directly, with no null
        /// check.
        /// </summary>
        protected void InputJumpDown()
        {
            controllable.InputJumpDown();
        }

        protected void InputJumpUp()
        {
            controllable.InputJumpUp();
        }

        protected void InputGrab()
        {
            controllable.InputGrab();
        }

        protected void InputDrop()
        {
            controllable.InputDrop();
        }

        protected void InputUse()
        {
            controllable.InputUse();
        }

        protected void InputReload()
        {
            controllable.InputReload();
        }

        protected void InputInventory()
        {
            controllable.InputInventory();
        }

        protected void InputVocalize()
        {
            controllable.InputVocalize();
        }

        protected void InputEscape()
        {
            controllable.InputEscape();
        }

        protected void InputHotbarSlot(int slotNum)
        {
            controllable.InputHotbarSlot(slotNum);
        }

        protected void InputScroll(int dir)
        {
            controllable.InputScroll(dir);
        }

        protected void InputAdjust(int dir)
        {
            controllable.InputAdjust(dir);
        }

        /// <summary>
        /// Returns false here. Only a subclass that overrides it reports otherwise.
        /// </summary>
        public virtual bool IsNull { get { return false; } }
    }
}
