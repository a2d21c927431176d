/// <summary>
/// Torch item that places like any ItemBlock but shows a model built from the "torch" carry prefab
/// instead of the generic icon model.
/// </summary>
public class ItemBlockTorch : ItemBlock
{
    public ItemBlockTorch(Block block) : base(block)
    {
    }

    public override ICarryModelProvider GetCarryModelProvider ( CarryComponent carryHandler, ItemStack itemStack )
    {
        return new TorchModelProvider ();
    }

    protected class TorchModelProvider : ICarryModelProvider
    {
        public CarryModel GetCarryModel ( CarryComponent carryHandler )
        {
            return InstantiateCarryModel <CarryModelTorch> ( "torch" );
        }
    }
}
