/*
 * Owns the standard keyboard-and-mouse controller and forwards the per-frame Update to it. It also
 * registers a debug line showing the pointer's world position and look angle.
 */
using System.Text;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class InputManager
    {
        public IController Controller { get; } = new ControllerStandard();

        public InputManager()
        {
            Game.Instance.Debug.Add(new Debug.Line("Mouse World", (StringBuilder build) =>
            {
                // Converts radians to degrees and floors to one decimal. For example, 1 rad gives
                // 57.29578, times 10 is 572.9578, floored to 572, so 57.2 is shown.
                build.Append(Controller.Pointer.WorldPos(Controller.Controllable)).Append("(").Append(Mathf.Floor(57.29578f*Controller.LookAngle*10)/10).Append("deg)");
            }));
        }

        public void Update()
        {
            Controller.Update();
        }
    }
}
