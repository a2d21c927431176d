/*
 * Holds all agents in one list, and holds each agent that derives from AgentTick or AgentFrame in
 * a second list matching its kind. Update drives the frame agents with elapsed time and Tick
 * drives the tick agents. Each pass purges dead agents from both its own list and the master list.
 */
using System.Collections.Generic;

/// <summary>
/// Manages agents and their ticking
/// </summary>
public class AgentManager {
	
	private List<IAgent> agents = new List<IAgent>();
	private List<AgentTick> tickingAgents = new List<AgentTick>();
	private List<AgentFrame> updatingAgents = new List<AgentFrame>();

	public void Add(IAgent agent) {
		agents.Add(agent);
		
		// AgentTick is tested first. An IAgent that derives from neither base is kept only in the
		// master list, so it can be found but is never driven or purged.
		if (agent is AgentTick tickingAgent) {
			tickingAgents.Add(tickingAgent);
		} else if (agent is AgentFrame updatingAgent) {
			updatingAgents.Add(updatingAgent);
		}
	}

	public void Update(float deltaTime) {
		bool purgeUpdate = false;
		foreach (AgentFrame agent in updatingAgents) {
			agent.Update(deltaTime);
			// Dead agents are only flagged inside the loop. Removing them during the foreach would
			// change the list while it is being enumerated, which makes List throw.
			purgeUpdate |= !agent.Alive;
		}

		if (purgeUpdate) {
			updatingAgents.RemoveAll(a => !a.Alive);
			// This checks every agent in the master list, including tick agents that are already
			// dead. Those are still removed from tickingAgents only on the next purging Tick.
			agents.RemoveAll(a => !a.Alive);
		}
	}

	public void Tick() {
		bool purgeUpdate = false;
		foreach (AgentTick agent in tickingAgents) {
			agent.Tick();
			purgeUpdate |= !agent.Alive;
		}

		if (purgeUpdate) {
			tickingAgents.RemoveAll(a => !a.Alive);
			agents.RemoveAll(a => !a.Alive);
		}
	}

	/// <summary>
	/// Returns the first agent, in insertion order, whose name matches exactly, or null if none
	/// matches.
	/// </summary>
	public IAgent Find(string agentName) => agents.Find(a => a.Name.Equals(agentName));
}
