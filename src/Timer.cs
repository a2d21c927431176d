using System;
using UnityEngine;

/// <summary>
/// A timer that will call callback when it finishes, to be used with Update functions and such
/// Kind of like delayed event with callback functions
/// </summary>
public class Timer {
    private Action _action;
    public Action Action { private get => _action; set => _action = value; }

    public float Timeout { get; set; }

    public Timer() {
    }

    public Timer(System.Action action) {
        Action = action;
    }

    public Timer(float timeOut, System.Action action) : this(action) {
        Timeout = timeOut;
    }

    /// <summary>
    /// Counts down and fires once, when Timeout crosses zero. It returns true only on that call.
    /// Timeout is then held at 0, so nothing more happens until it is set positive again. A Timeout
    /// of zero or less never fires.
    /// </summary>
    public bool Update(float deltaTime) {
        if (Timeout > 0) {
            Timeout -= deltaTime;
            if (Timeout <= 0) {
                // Overshoot from a large deltaTime is dropped, not carried over.
                Timeout = 0;
                Action?.Invoke();
                return true;
            }
        }
        return false;
    }
}
