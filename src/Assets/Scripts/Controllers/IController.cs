using UnityEngine;

namespace Assets.Scripts.Controllers
{
    //input collections associated with in game actions
    public interface IControllable
    {
        IController Controller { get; set; }
        Vector2 WorldPos { get; }

        void ControllerUpdate();

        void InputJumpDown();		//jump
        void InputJumpUp();			//stop jumping

        //INTERACT INPUTS
        void InputGrab();			//pick up/grab an object
        void InputDrop();			//drop an item or let go of a picked up object
        void InputUse();			//activate grabbed object
        void InputReload();			//refresh belt or reload item
        void InputInventory();		//open your items
        void InputVocalize();
        void InputEscape();         //escape menus, return to default state

        void InputHotbarSlot(int slotNum);
        void InputScroll(int dir);  //scroll in or out

        //SINGLETON MENU INPUTS
        void InputAdjust(int dir);
    }

    //packages input info for the player
    //any controller can send input to any NPC actor
    public interface IController
    {
        /// <summary>
        /// Update reads raw device input each frame; Tick only advances derived control state.
        /// </summary>
        void Update();      //update raw inputs
        void Tick();  //tick control variables ONLY

        //MOVE INPUTS
        MotionAxes Motion { get; }
        bool JumpDown { get; }
        bool JumpUp { get; }
        bool Sneak { get; }

        //AIM
        float LookAngle { get; }

        //PRIMARY INTERACTION INPUTS
        bool Primary { get; }
        bool Secondary { get; }
        bool Grab { get; }
        bool Drop { get; }
        bool Use { get; }
        bool Reload { get; }
        bool Inventory { get; }

        bool Vocalize { get; }
        bool Escape { get; }

        //singleton adjusters
        bool Higher { get; }
        bool Lower { get; }

        bool DisplayWorldInfo { get; }
        bool Diagnostics { get; }
        bool Diagnostics2 { get; }
        bool Diagnostics3 { get; }

        int? HotbarKey { get; }
        int ScrollWheel { get; }

        PointerBase Pointer { get; }

        /// <summary>
        /// Setting Controllable is expected to link both sides, as NullController does through
        /// value.Controller.
        /// </summary>
        IControllable Controllable { get; set; }

        /// <summary>
        /// True only for the no-input controller, letting callers skip it without type checks.
        /// </summary>
        bool IsNull { get; }
    }
}
