/*
 * Picks an index from weighted chances. Chances become running totals, and a value drawn from a
 * generator or scaled from a given roll selects the first total it falls below. Overloads without
 * maxSum use the sum of all chances.
 */
using System;
using System.Collections.Generic;
using PCGSharp;

public static class RollMath
{
    public static int Roll<T>(List<T> list, PcgExtended r) where T : IRoll
    {
        return Roll(list.ConvertAll(x => x.Chance), r);
    }

    public static int Roll<T>(List<T> rolls, float maxSum, PcgExtended r) where T : IRoll
    {
        List<float> rollSums = new();

        for (int i = 0; i < rolls.Count; i++)
            rollSums.Add(i == 0 ? rolls[i].Chance : rolls[i].Chance + rollSums[i - 1]);

        return RollFinal(rollSums, maxSum, r);
    }

    public static int Roll<T>(List<T> list, double roll) where T : IRoll
    {
        return Roll(list.ConvertAll(x => x.Chance), roll);
    }

    public static int Roll<T>(List<T> list, float maxSum, double roll) where T : IRoll
    {
        return Roll(list.ConvertAll(x => x.Chance), maxSum, roll);
    }

    public static int Roll(List<float> rolls, PcgExtended r)
    {
        float sum = 0;

        foreach (var roll in rolls)
            sum += roll;

        return Roll(rolls, sum, r);
    }

    /// <summary>
    /// Chances [1, 3, 6] become totals [1, 4, 10].
    /// </summary>
    public static int Roll(List<float> rolls, float maxSum, PcgExtended r)
    {
        List<float> rollSums = new();

        for (int i = 0; i < rolls.Count; i++)
            rollSums.Add(i == 0 ? rolls[i] : rolls[i] + rollSums[i - 1]);

        return RollFinal(rollSums, maxSum, r);
    }

    public static int Roll(List<float> rolls, double roll)
    {
        float sum = 0;

        foreach (var rollSum in rolls)
            sum += rollSum;

        return Roll(rolls, sum, roll);
    }

    public static int Roll(List<float> rolls, float maxSum, double roll)
    {
        List<float> rollSums = new();

        for (int i = 0; i < rolls.Count; i++)
            rollSums.Add(i == 0 ? rolls[i] : rolls[i] + rollSums[i - 1]);

        return RollFinal(rollSums, maxSum, roll);
    }

    /// <summary>
    /// With totals [1, 4, 10] and maxSum 10, a value below 1 gives 0, below 4 gives 1, and any
    /// other value gives 2.
    /// </summary>
    public static int RollFinal(List<float> rollSums, float maxSum, PcgExtended r)
    {
        float value = r.Range(0, maxSum);

        for (int i = 0; i < rollSums.Count; i++)
            if (value < rollSums[i])
                return i;

        // Values at or past the last total fall back to the last index; an empty list returns -1.
        return rollSums.Count - 1;
    }

    /// <summary>
    /// roll is scaled by maxSum: 0.5 with maxSum 10 gives 5, index 2 for totals [1, 4, 10]. A
    /// maxSum below the total leaves the later entries out of reach.
    /// </summary>
    public static int RollFinal(List<float> rollSums, float maxSum, double roll)
    {
        double value = roll * maxSum;

        for (int i = 0; i < rollSums.Count; i++)
            if (value < rollSums[i])
                return i;

        return rollSums.Count - 1;
    }
}
