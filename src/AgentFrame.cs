/// <summary>
/// Abstract base for agents advanced by elapsed time through Update.
/// </summary>
public abstract class AgentFrame : IAgent {
	
	public string Name { get; }
	
	protected AgentFrame(string name) {
		Name = name;
	}

	public abstract bool Alive { get; }

	public abstract void Update(float deltaTime);
}
