/// <summary>
/// Abstract base for agents advanced by discrete Tick calls.
/// </summary>
public abstract class AgentTick : IAgent {
	
	public string Name { get; }
	
	protected AgentTick(string name) {
		Name = name;
	}
	
	public abstract bool Alive { get; }

	public abstract void Tick();
}
