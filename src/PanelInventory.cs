using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A grid of count slots of one SlotContainer, starting at firstSlot, in rows of the given number
/// of columns. It listens to the container, so an altered slot redraws.
/// </summary>
public class PanelInventory : PanelBase, ISlotContainerListener
{
    public const int CELL = 20;
    public const int SPACING = 2;

    public GridLayoutGroup GridLayoutGroup { get; }

    protected readonly List<ModelSlot> ModelSlots = new List<ModelSlot> ();

    private readonly SlotContainer container;

    public PanelInventory ( string name, SlotContainer container, int columns, int firstSlot, int count ) : base ( name )
    {
        this.container = container;

        GridLayoutGroup = MainPanel.AddComponent<GridLayoutGroup> ();
        GridLayoutGroup.cellSize = new Vector2 ( CELL, CELL );
        GridLayoutGroup.spacing = new Vector2 ( SPACING, SPACING );
        GridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        GridLayoutGroup.constraintCount = columns;

        int rows = ( count + columns - 1 ) / columns;
        MainPanel.GetComponent<RectTransform> ().sizeDelta = new Vector2 ( columns * ( CELL + SPACING ) - SPACING,
            rows * ( CELL + SPACING ) - SPACING );

        for ( int i = firstSlot; i < firstSlot + count; i++ )
        {
            ModelSlots.Add ( MakeSlot ( container[i] ) );
        }

        container.AddListener ( this );
    }

    /// <summary>
    /// One GameObject per slot holds the icon Image, the ModelTram and the ModelSlot, with the count
    /// Text as its child.
    /// </summary>
    private ModelSlot MakeSlot ( Slot slot )
    {
        GameObject go = new GameObject ( "Slot" + slot.SlotNum );
        go.AddComponent<RectTransform> ();
        go.AddComponent<Image> ();
        go.transform.SetParent ( MainPanel.transform );
        go.transform.localScale = new Vector3 ( 1, 1, 1 );

        GameObject count = new GameObject ( "Count" );
        count.AddComponent<RectTransform> ();
        count.AddComponent<Text> ().raycastTarget = false;
        count.transform.SetParent ( go.transform );

        go.AddComponent<ModelTram> ();
        ModelSlot modelSlot = go.AddComponent<ModelSlot> ();
        modelSlot.Slot = slot;
        modelSlot.Notify ();
        return modelSlot;
    }

    public void SlotAltered ( SlotContainer slotContainer, Slot slot )
    {
        ModelSlots.Find ( m => m.Slot == slot )?.Notify ();
    }

    public void RefreshAllSlots ( SlotContainer slotContainer )
    {
        UpdateDisplay ();
    }

    public override void UpdateDisplay ()
    {
        base.UpdateDisplay ();
        ModelSlots.ForEach ( m => m.Notify () );
    }

    public override void Close ()
    {
        container.RemListener ( this );
        base.Close ();
    }
}
