/// <summary>
/// Three-way outcome: OK 0, FAIL 1, or CONTINUE 2.
/// </summary>
public enum InjectResult
{
	OK,
	FAIL,
	CONTINUE
}
