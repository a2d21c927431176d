/// <summary>
/// Nine combine modes, numbered from Add 0 to Overlay 8.
/// </summary>
public enum CombineMode
{
	Add,
	Sub,
	Mul,
	MulAboveZero,
	Div,
	Min,
	Max,
	Avg,
	Overlay
}
