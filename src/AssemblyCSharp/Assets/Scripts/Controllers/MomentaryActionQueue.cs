/*
 * Packs six one-shot action requests into the low six bits of a single byte and exposes each one
 * as a bool property. The Cache methods OR new requests into that byte, so a request accumulates
 * until Clear empties it. The Raw setter and the byte overload of Cache mask their input to the
 * six defined bits, which lets the whole set be stored or sent as one byte.
 */
using System;

namespace AssemblyCSharp.Assets.Scripts.Controllers {
    public struct MomentaryActionQueue {

        /// <summary>
        /// Each member is a distinct power of two, so each action owns one bit: Grab is bit 0
        /// (value 1) and Vocalize is bit 5 (value 32).
        /// </summary>
        [Flags]
        private enum Values : byte {
            Grab = 1,
            Drop = 2,
            Use = 4,
            Reload = 8,
            Inventory = 16,
            Vocalize = 32,
        }

        /// <summary>
        /// All equals 63 (binary 111111), and masking with it removes bits 6 and 7.
        /// </summary>
        private const Values All = Values.Grab | Values.Drop | Values.Use | Values.Reload | Values.Inventory | Values.Vocalize;

        private byte data;

        public bool Grab {
            get {
                return Get(Values.Grab);
            }
            set {
                Set(Values.Grab, value);
            }
        }
        public bool Drop {
            get {
                return Get(Values.Drop);
            }
            set {
                Set(Values.Drop, value);
            }
        }
        public bool Use {
            get {
                return Get(Values.Use);
            }
            set {
                Set(Values.Use, value);
            }
        }
        public bool Reload {
            get {
                return Get(Values.Reload);
            }
            set {
                Set(Values.Reload, value);
            }
        }
        public bool Inventory {
            get {
                return Get(Values.Inventory);
            }
            set {
                Set(Values.Inventory, value);
            }
        }
        public bool Vocalize {
            get {
                return Get(Values.Vocalize);
            }
            set {
                Set(Values.Vocalize, value);
            }
        }

        private bool Get(Values index) {
            return (data & (byte)index) != 0;
        }

        /// <summary>
        /// Clears the bit, then ORs it back only when truth is set. For example, data 0b101 with
        /// Use (4) set to false becomes 0b001.
        /// </summary>
        private void Set(Values index, bool truth) {
            var i = (byte)index;
            data = (byte)((data & ~i) | (truth ? i : 0));
        }

        public void Clear() {
            data = 0;
        }

        /// <summary>
        /// The getter returns the byte unchanged. The setter drops undefined bits, so assigning
        /// 0xFF stores 63.
        /// </summary>
        public byte Raw {
            get {
                return data;
            }
            set {
                data = (byte)(value & (byte)All);
            }
        }

        //Caches this queue with data.
        public void Cache(bool grab, bool drop, bool use, bool reload, bool inventory, bool vocalize) {
            // Each flag is ORed in, so a true argument sets its bit but a false argument never
            // clears an earlier request.
            Grab      |= grab;
            Drop      |= drop;
            Use       |= use;
            Reload    |= reload;
            Inventory |= inventory;
            Vocalize  |= vocalize;
        }

        /// <summary>
        /// Merges a packed byte the same way, ignoring bits outside All. For example, data 1 merged
        /// with 0x86 gives 1 | 6 = 7.
        /// </summary>
        public void Cache(byte raw) {
            data |= (byte)(raw & (byte)All);
        }
    }
}
