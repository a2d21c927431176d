/// <summary>
/// One row holding every slot of the player's equipment container.
/// </summary>
public class PanelEquipment : PanelInventory
{
    public PanelEquipment ( SlotContainer container ) : base ( "PanelEquipment", container, container.Size, 0, container.Size )
    {
    }
}
