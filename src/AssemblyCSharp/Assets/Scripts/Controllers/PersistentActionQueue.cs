/*
 * Holds four held-state inputs as the low four bits of one byte, each read and written through a
 * bool property. The all-flags Set overwrites every bit with the given values, so a false argument
 * clears its bit. Raw exposes the byte for storage or transfer and masks any incoming value to the
 * four defined bits.
 */
using System;

namespace AssemblyCSharp.Assets.Scripts.Controllers {
    public struct PersistentActionQueue {

        [Flags]
        private enum Values: byte{
            Primary = 1,
            Secondary = 2,
            Jump = 4,
            Sneak = 8,
        }

        /// <summary>
        /// All is 15 (binary 1111).
        /// </summary>
        private const Values All = Values.Primary | Values.Secondary | Values.Jump | Values.Sneak;

        private byte data;

        /// <summary>
        /// A struct constructor must assign data before it can call an instance method, which is
        /// why data is set to zero before the call to Set.
        /// </summary>
        public PersistentActionQueue(bool primary, bool secondary, bool jump, bool sneak) {
            data = 0;
            Set(primary, secondary, jump, sneak);
        }

        public bool Primary {
            get {
                return Get(Values.Primary);
            }
            set {
                Set(Values.Primary, value);
            }
        }
        public bool Secondary {
            get {
                return Get(Values.Secondary);
            }
            set {
                Set(Values.Secondary, value);
            }
        }

        public bool Jump {
            get {
                return Get(Values.Jump);
            }
            set {
                Set(Values.Jump, value);
            }
        }
        public bool Sneak {
            get {
                return Get(Values.Sneak);
            }
            set {
                Set(Values.Sneak, value);
            }
        }

        private bool Get(Values index) {
            return (data & (byte)index) != 0;
        }

        /// <summary>
        /// Clears the bit, then sets it again only if truth is true. For example, Jump (4) set to
        /// true on data 0b0001 gives 0b0101.
        /// </summary>
        private void Set(Values index, bool truth) {
            var i = (byte)index;
            data = (byte)((data & ~i) | (truth ? i : 0));
        }

        public void Clear() {
            data = 0;
        }

        public byte Raw
        {
            get {
                return data;
            }
            set {
                // Bits above the low four are dropped, so assigning 0x1F stores 0x0F.
                data = (byte)(value & (byte)All);
            }
        }

        /// <summary>
        /// Replaces all four bits at once, so Set(false, false, false, false) has the same effect
        /// as Clear.
        /// </summary>
        public void Set(bool primary, bool secondary, bool jump, bool sneak)
        {
            Primary = primary;
            Secondary = secondary;
            Jump = jump;
            Sneak = sneak;
        }
    }
}
