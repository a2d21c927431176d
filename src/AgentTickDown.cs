/*
 * Counts an integer timeout down by one on each Tick and runs an action when it reaches zero. It
 * then either reloads the timeout from a recurring period or marks itself dead so AgentManager
 * removes it.
 */
using System;

/// <summary>
/// Ticks down on a timer or an event
/// </summary>
public class AgentTickDown : AgentTick {

	private readonly Action Action;
	
	public bool alive = true;

	public override bool Alive => alive;
	public int Timeout { get; protected set; }
	public int RecurringTimeout { get; protected set; }
	
	public AgentTickDown(string name, Action action, int initialTicks = 0, int recurringTicks = 0) : base(name) {
		Action = action;
		Timeout = initialTicks;
		RecurringTimeout = recurringTicks;
	}

	public override void Tick() {
		// The decrement happens before the test. With initialTicks 3 the value goes 2, 1, 0, so
		// the action runs on the third Tick. With initialTicks 0 the value goes to -1, so it runs
		// on the first Tick.
		if (--Timeout > 0) {
			return;
		}
		
		Action.Invoke();
		if (RecurringTimeout > 0) {
			// The period is added to the current value, not assigned. For example, initial 0 with
			// period 2 runs on Tick 1, then -1 + 2 leaves 1, so the next run is on Tick 2.
			Timeout += RecurringTimeout;
		} else {
			alive = false;
		}
	}
}
