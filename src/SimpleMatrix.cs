/// <summary>
/// One cell for rooted decoration: its two layer positions and the cave values at, below and above
/// it (above 0.5 is open).
/// </summary>
public class SimpleMatrix
{
	public BlockPos fg;
	public BlockPos bg;
	public double c0;
	public double cBelow;
	public double cAbove;

	public SimpleMatrix (BlockPos fg, BlockPos bg, double c0, double cBelow, double cAbove)
	{
		this.fg = fg;
		this.bg = bg;
		this.c0 = c0;
		this.cBelow = cBelow;
		this.cAbove = cAbove;
	}
}
