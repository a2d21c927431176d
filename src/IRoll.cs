/// <summary>
/// Anything that carries a readable and writable float Chance.
/// </summary>
public interface IRoll
{
	float Chance
	{
		get;
		set;
	}
}
