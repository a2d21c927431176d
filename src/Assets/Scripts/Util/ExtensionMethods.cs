/*
 * Small helpers: a dictionary lookup that yields null for a missing key instead of throwing, and a
 * bit test on ushort values.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Util {
    public static class ExtensionMethods {
        public static V GetValueOrDefault<V, K>(this Dictionary<K, V> dict, K key)
                where V : class
                => dict.TryGetValue(key, out var result) ? result : null;

        /// <summary>
        /// Returns true only if every bit of value is set in enumToCheck. For example, 0b0110
        /// checked against 0b0010 is true and against 0b1010 is false, and a value of 0 always
        /// passes.
        /// </summary>
        public static bool HasFlag(this ushort enumToCheck, ushort value) { 
            return (enumToCheck & value) == value; 
        }
    }
}
