/// <summary>
/// Supplies an IInventory for the object that implements it.
/// </summary>
public interface IInventoryProvider
{
    IInventory ProvideInventory();
}
