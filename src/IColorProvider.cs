/// <summary>
/// Reports a block's color into a collector, by color ID, operation and ramp index.
/// </summary>
public interface IColorProvider
{
	void GetColor(World world, BlockPos pos, int ColorID, ColorCollector collector, ColorOperation operation, int rampIndex);
}
