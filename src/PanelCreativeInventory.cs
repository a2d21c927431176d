/*
 * Gathers each registered item's sub-item stacks, keeps those matching the tab, and shows them as
 * a PanelInventory of COLUMNS columns under MainPanel. UpdateDisplay and Close pass on to that
 * grid.
 */
using System.Collections.Generic;

/// <summary>
/// The creative grid: one SlotItemStackCreative per sub-item of every registered item that is in
/// the chosen CreativeTab. Setting the tab rebuilds the grid.
/// </summary>
public class PanelCreativeInventory : PanelBase
{
    public const int COLUMNS = 10;

    private PanelInventory grid;

    public PanelCreativeInventory ( string name ) : base ( name )
    {
    }

    public CreativeTab CreativeTab
    {
        set
        {
            // On the first set there is no grid yet, so nothing is closed.
            grid?.Close ();

            List<ItemStack> stacks = new List<ItemStack> ();
            foreach ( Item item in Item.Registry )
            {
                item.GetSubItems ( stacks );
            }
            // Filtering each stack after collection lets IsInTab judge stacks one by one, so one
            // item can put some of its sub-items in the tab and leave others out.
            stacks.RemoveAll ( stack => !stack.Item.IsInTab ( value, stack ) );

            SlotContainer container = new SlotContainer ( 0 );
            for ( int i = 0; i < stacks.Count; i++ )
            {
                Slot slot = new SlotItemStackCreative ( container, i );
                slot.SilentSetTram ( stacks[i] );
                container.Add ( slot );
            }

            grid = new PanelInventory ( "CreativeGrid", container, COLUMNS, 0, stacks.Count );
            grid.SetParent ( MainPanel );
        }
    }

    public override void UpdateDisplay ()
    {
        base.UpdateDisplay ();
        grid?.UpdateDisplay ();
    }

    public override void Close ()
    {
        // The grid is parented with SetParent rather than AddChild, so base.Close would not close
        // it.
        grid?.Close ();
        base.Close ();
    }
}
