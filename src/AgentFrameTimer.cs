/*
 * Runs an action once a float countdown, reduced by each Update's deltaTime, reaches zero. If a
 * recurring period is set, the period is added back to the countdown after each run; otherwise the
 * agent marks itself dead so AgentManager drops it.
 */
using System;

/// <summary>
/// Updates on a timer based on realtime
/// </summary>
public class AgentFrameTimer : AgentFrame {

	public bool alive = true;
	private readonly Action Action;

	public override bool Alive => alive;
	public float Timeout { get; protected set; }
	public float RecurringTimeout { get; protected set; }
	
	/// <summary>
	/// An initialTimeout of 0 makes the action run on the first Update. A recurringTimeout of 0 or
	/// less makes the timer one-shot.
	/// </summary>
	public AgentFrameTimer(string name, Action action, float initialTimeout = 0f, float recurringTimeout = 0f) : base(name) {
		Action = action;
		Timeout = initialTimeout;
		RecurringTimeout = recurringTimeout;
	}

	public override void Update(float deltaTime) {
		Timeout -= deltaTime;
		if (Timeout > 0f) {
			return;
		}

		Action.Invoke();
		if (RecurringTimeout > 0f) {
			// Adding the period to the remaining value keeps any overshoot. For example, Timeout
			// 0.5, period 1 and deltaTime 0.6 give -0.1, the action runs, and Timeout becomes 0.9.
			// At most one run happens per Update, so a large deltaTime is caught up over later
			// calls.
			Timeout += RecurringTimeout;
		} else {
			alive = false;
		}
	}
}
