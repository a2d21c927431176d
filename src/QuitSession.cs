using Assets.Scripts.Controllers;
using UnityEngine;

/// <summary>
/// The escape screen. Like UISession it takes the player's controller, so input stops reaching the
/// player, and it quits the game: the next Game.Update saves and shuts down.
/// </summary>
public class QuitSession : IControllable
{
    IController controller = NullController.instance;
    EntityPlayer player;

    public QuitSession(EntityPlayer player)
    {
        this.player = player;
        Controller = player.Controller;
        player.Controller = NullController.instance;

        Game.Instance.Quit();
    }

    #region IControllable implementation

    public IController Controller
    {
        get => controller;
        set
        {
            if (controller != value)
            {
                controller = value;
                controller.Controllable = this;
            }
        }
    }

    public Vector2 WorldPos => player.InputComponent.WorldPos;

    public void ControllerUpdate()
    {
        Controller.Tick();
    }

    public void InputJumpDown() { }
    public void InputJumpUp() { }
    public void InputGrab() { }
    public void InputDrop() { }
    public void InputUse() { }
    public void InputReload() { }
    public void InputInventory() { }
    public void InputVocalize() { }
    public void InputEscape() { }
    public void InputHotbarSlot(int slotNum) { }
    public void InputScroll(int dir) { }
    public void InputAdjust(int dir) { }

    #endregion
}
