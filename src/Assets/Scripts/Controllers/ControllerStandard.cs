/*
 * Implements each ControllerBase input by reading keyboard and mouse through Unity's legacy Input
 * class. Inputs that start actions use GetButtonDown, which is true only in the frame of the
 * press. Held states such as sneak, primary, secondary and info use GetButton. Hotbar slots come
 * from the number row, and the scroll wheel is scaled against the smallest step seen so far.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class ControllerStandard : ControllerBase
    {
        // These will only work if the values are changed in the Unity inspector as well!

        private readonly PointerClient pointer = new PointerClient();

        public override void UpdateMove()
        {
            // MotionAxes.Set reduces the analogue axes to one of three states per axis, using its
            // 0.1 dead zone.
            move.Set(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        }

        public override bool JumpDown
        {
            get
            {
                return Input.GetButtonDown("jump");
            }
        }

        public override bool JumpUp
        {
            get
            {
                return Input.GetButtonUp("jump");
            }
        }

        public override bool Sneak
        {
            get
            {
                return Input.GetButton("sneak");
            }
        }

        public override bool Primary
        {
            get
            {
                return Input.GetButton("primary");
            }
        }

        public override bool Secondary
        {
            get
            {
                return Input.GetButton("secondary");
            }
        }

        public override bool Grab
        {
            get
            {
                return Input.GetButtonDown("grab");
            }
        }

        public override bool Drop
        {
            get
            {
                return Input.GetButtonDown("drop");
            }
        }

        public override bool Use
        {
            get
            {
                return Input.GetButtonDown("use");
            }
        }

        public override bool Reload
        {
            get
            {
                return Input.GetButtonDown("reload");
            }
        }

        public override bool Inventory
        {
            get
            {
                return Input.GetButtonDown("inventory");
            }
        }

        public override bool Vocalize
        {
            get
            {
                return Input.GetButtonDown("vocalize");
            }
        }

        public override bool Chat
        {
            get
            {
                return Input.GetButtonDown("chat");
            }
        }

        public override bool Escape
        {
            get
            {
                // Read as a key rather than a named button, so it does not depend on the axis
                // configuration.
                return Input.GetKeyDown("escape");
            }
        }

        public override bool Higher
        {
            get
            {
                return Input.GetButtonDown("higher");
            }
        }

        public override bool Lower
        {
            get
            {
                return Input.GetButtonDown("lower");
            }
        }

        public override bool DisplayWorldInfo
        {
            get
            {
                return Input.GetButton("info");
            }
        }

        public override bool Diagnostics {
            get
            {
                return Input.GetButtonDown("diag");
            }
        }

        public override bool Diagnostics2
        {
            get
            {
                return Input.GetButtonDown("diag2");
            }
        }

        public override bool Diagnostics3
        {
            get
            {
                return Input.GetButtonDown("diag3");
            }
        }

        /// <summary>
        /// The index order sets the slot number: Alpha1 is slot 0 and Alpha0 is slot 9.
        /// </summary>
        private static readonly KeyCode[] keyCodes = new KeyCode[]
        {
            KeyCode.Alpha1,
            KeyCode.Alpha2,
            KeyCode.Alpha3,
            KeyCode.Alpha4,
            KeyCode.Alpha5,
            KeyCode.Alpha6,
            KeyCode.Alpha7,
            KeyCode.Alpha8,
            KeyCode.Alpha9,
            KeyCode.Alpha0,
        };

        public override int? HotbarKey
        {
            get
            {
                // The first match wins, so pressing 3 and 5 together selects slot 2.
                for (int i = 0; i < 10; i++)
                {
                    if (Input.GetKeyDown(keyCodes[i]))
                    {
                        return i;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The smallest scroll magnitude seen so far. It only ever shrinks, and it serves as the
        /// size of one step.
        /// </summary>
        private float smallestNonZero = 100;

        public override int ScrollWheel
        {
            get
            {
                // Negated, so scrolling down gives a positive value.
                float scroll = -Input.mouseScrollDelta.y;

                if (Math.Abs(scroll) > 0)
                {
                    smallestNonZero = Math.Min(Math.Abs(scroll), smallestNonZero);
                }
                // Truncates toward zero. If the wheel first reports y = 1, the step becomes 1 and
                // this returns -1; a later y = -3 then returns 3. With no scroll the result is 0.
                return (int)(scroll / smallestNonZero);
            }
        }

        public override PointerBase Pointer
        {
            get
            {
                // The same PointerClient instance is returned for the whole lifetime of the
                // controller.
                return pointer;
            }
        }
    }
}
