/*
 * Keeps one static 32-bit state and advances it with a linear congruential formula. SetSeed resets
 * that shared state, Get steps it, and get01 divides the result by uint.MaxValue, which puts it in
 * [0, 1].
 */
namespace AccidentalNoise {

    public static class LCG {
        static uint m_state;

        public static void SetSeed(uint s) {
            m_state = s;
        }

        public static uint Get() {
            // quick LCG (inaccurate)
            m_state = 69069 * m_state + 362437;
            return m_state;
        }

        public static double get01() {
            return Get() / ((double)uint.MaxValue);
        }
    }
}
