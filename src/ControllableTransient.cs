/*
 * Holds control for a set number of controller updates, ignoring all input and reporting the
 * waiting object's position. It then hands its controller to that waiting object and takes
 * NullController itself.
 */
using UnityEngine;
using Assets.Scripts.Controllers;

public class ControllableTransient : IControllable
{
    private IControllable waiting;
    private int frameCount;

    public Vector2 WorldPos
    {
        get { return waiting.WorldPos; }
    }

    private IController controller = NullController.instance;

    public ControllableTransient(IControllable waiting, int frameCount)
    {
        this.waiting = waiting;
        this.frameCount = frameCount;
    }

    public IController Controller
    {
        get { return controller; }
        set
        {
            // Assigning the controller it already has does nothing; otherwise the new controller
            // is pointed back at this object.
            if (controller != value)
            {
                controller = value;
                controller.Controllable = this;
            }
        }
    }

    //
    // Implementation of IControllable
    //
    public void ControllerUpdate()
    {
        // Handoff comes on the call after frameCount reaches zero: with frameCount 2, the first
        // two calls count down and the third hands over. The waiting object gets the controller
        // before this object drops it, because afterwards Controller is already NullController.
        if(frameCount <= 0)
        {
            waiting.Controller = Controller;
            Controller = NullController.instance;
        }
        frameCount--;
    }
    public void InputJumpDown() { }
    public void InputJumpUp() { }
    public void InputGrab() { }
    public void InputDrop() { }
    public void InputUse() { }
    public void InputReload() { }
    public void InputInventory() { }
    public void InputVocalize() { }
    public void InputAdjust(int dir) { }
    public void InputEscape() { }
    public void InputHotbarSlot(int slotNum) { }
    public void InputScroll(int dir) { }

}
