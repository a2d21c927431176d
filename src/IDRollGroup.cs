/*
 * Roll group: IntRoll list, a chance, and minimum and maximum amounts.
 */
using System.Collections.Generic;

public struct IDRollGroup
{
	public List<IntRoll> idRolls;
	public float chance;
	public int minAmount;
	public int maxAmount;
}
