/// <summary>
/// Anything with a name and a flag telling whether it is alive.
/// </summary>
public interface IAgent
{
	string Name { get; }
	bool Alive { get; }
}
