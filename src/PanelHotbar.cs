using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The standalone hotbar under "HotbarInv": a row of the hotbar's slots with a selector on the
/// active one. The scene must hold "HotbarInv" when the client player is built.
/// </summary>
public class PanelHotbar : PanelInventory, IHotbarListener
{
    private readonly Hotbar hotbar;
    private readonly GameObject selector;

    public PanelHotbar ( Hotbar hotbar ) : base ( "PanelHotbar", hotbar.GetInventoryContainer (), Hotbar.NUM_SLOTS, 0, Hotbar.NUM_SLOTS )
    {
        this.hotbar = hotbar;
        SetParent ( GameObject.Find ( "HotbarInv" ) );
        MainPanel.transform.localScale = new Vector3 ( 1, 1, 1 );

        selector = new GameObject ( "Selector" );
        selector.AddComponent<RectTransform> ().sizeDelta = new Vector2 ( CELL, CELL );
        Image image = selector.AddComponent<Image> ();
        image.color = new Color ( 1, 1, 1, 0.25f );
        image.raycastTarget = false;

        // The base already listens to the container, so only the focus events are added here.
        hotbar.listeners.Add ( this );
        SlotGainFocus ( hotbar, hotbar.ActiveSlot );
    }

    public bool Visible
    {
        get => MainPanel.activeSelf;
        set => Active = value;
    }

    public void SlotGainFocus ( Hotbar hotbar, Slot slot )
    {
        selector.transform.SetParent ( ModelSlots[slot.SlotNum].transform );
        selector.transform.localPosition = Vector3.zero;
    }

    public void SlotLoseFocus ( Hotbar hotbar, Slot slot )
    {
    }

    public override void Close ()
    {
        hotbar.listeners.Remove ( this );
        base.Close ();
    }
}
