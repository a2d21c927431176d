/*
 * Maps a float level onto named bands for living condition, object condition and hunger.
 * Thresholds are tested from highest to lowest, so each level lands in the first band whose lower
 * bound it meets.
 */
namespace Status {
    public static class Calc {
        public static Condition Condition(float level) {
            // The lower bounds are 0.97, 0.80, 0.65, 0.50, 0.30 and 0.15, and any positive level
            // below 0.15 is InPeril. A level of 0 or below, or NaN, falls through to Dying; for
            // example, 0.5 is Marginal.
            if (level >= 0.97f)
                return Status.Condition.Stellar;
            else if (level >= 0.80f)
                return Status.Condition.Fine;
            else if (level >= 0.65f)
                return Status.Condition.Decent;
            else if (level >= 0.50f)
                return Status.Condition.Marginal;
            else if (level >= 0.30f)
                return Status.Condition.Poor;
            else if (level >= 0.15f)
                return Status.Condition.Wretched;
            else if (level > 00f)
                return Status.Condition.InPeril;

            return Status.Condition.Dying;
        }

        public static ObjCondition ObjCondition(float level) {
            // The last test is strictly greater than 0, so a level of exactly 0 is Broken. A level
            // of 0.5 gives Usable.
            if (level >= 0.95)
                return Status.ObjCondition.Mint;
            else if (level >= 0.85)
                return Status.ObjCondition.Excellent;
            else if (level >= 0.70)
                return Status.ObjCondition.Good;
            else if (level >= 0.55)
                return Status.ObjCondition.Decent;
            else if (level >= 0.40)
                return Status.ObjCondition.Usable;
            else if (level >= 0.20)
                return Status.ObjCondition.Rough;
            else if (level > 0)
                return Status.ObjCondition.Bad;

            return Status.ObjCondition.Broken;
        }

        public static Hunger Hunger(float level) {
            // Here 0 itself counts as Hungry, and only negative levels or NaN reach Famished. A
            // level of 0.6 is Fine.
            if (level >= 0.85)
                return Status.Hunger.Full;
            else if (level >= 0.40)
                return Status.Hunger.Fine;
            else if (level >= 0)
                return Status.Hunger.Hungry;

            return Status.Hunger.Famished;
        }
    }
}
