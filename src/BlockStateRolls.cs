/*
 * Picks a block state by weighted random choice, where each candidate's weight depends on how
 * close named input values are to the candidate's preferred ranges. Add registers one candidate
 * per variant weight; Roll scores every candidate with GetValue and hands the scores to
 * RollMath.Roll to choose one. AddToList builds plain fixed-chance rolls instead.
 */
using UnityEngine;
using PCGSharp;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Block State Roll
/// </summary>
public class BlockStateRolls
{
	public List<BlockStateConditional> bscs;
	public BlockStateRolls()
	{
		bscs = new List<BlockStateConditional>();
    }
    /// <summary>
    /// Variant i maps to block state i of the named block, and an empty name yields air for every
    /// variant. All candidates from one call share the same baseMulRnd and rangedTags array.
    /// </summary>
    public void Add(string name, float[] variants ,Vector3 baseMulRnd, params RangedTag[] rangedTags) {
        for (int i = 0; i < variants.Length; i++) {
            BlockStateConditional bsc = new BlockStateConditional();
            bsc.name = name;
            bsc.blockState = name != "" ? Block.Registry[name].GetBlockState((uint)i) : Blocks.AIR;
            bsc.baseMulRnd = baseMulRnd;
            bsc.globalMul = variants[i];
            bsc.rangedTags = rangedTags;
            bscs.Add(bsc);
        }
    }

	public BlockState Roll(float rndValue, double roll, params ValueTag[] valueTags)
	{
		List<BlockStateConditionalRoll> rolls = new List<BlockStateConditionalRoll>();

		for (int i = 0; i < bscs.Count; i++) {
			float rVal = bscs[i].GetValue(valueTags, rndValue);
			rolls.Add(new BlockStateConditionalRoll(bscs[i], rVal));
		}

		return rolls[RollMath.Roll(rolls, roll)].bsc.blockState;
    }

	public static void AddToList(List<BlockStateRoll> list, string name, params float[] chances) {
		for (uint i = 0; i < chances.Length; i++) {
			list.Add(new BlockStateRoll(Block.Registry[name].GetBlockState(i), chances[i]));
		}
	}
}

public class BlockStateConditional
{
	public Vector3 baseMulRnd = new Vector3(0, 1, 0);
	public float globalMul = 1;

	public string name;
    public BlockState blockState;

	public RangedTag[] rangedTags;

	public float GetValue(ValueTag[] valueTags, float rndValue) {
		float val = 0;

		if (valueTags.Length != 0 && rangedTags.Length != 0) {
			for (int i = 0; i < valueTags.Length; i++) {
				for (int j = 0; j < rangedTags.Length; j++) {
					if (rangedTags[j].name == valueTags[i].name) {
						// Each matching range scores as a triangle: 0 at min, 1 at the midpoint,
						// and 0 at max and beyond. Example: range 0..10 and value 2.5 give
						// 2.5/10*2 = 0.5, then 1-|1-0.5| = 0.5; value 12 gives 2.4, which clamps
						// to 0.
						float newRnd = (valueTags[i].value - rangedTags[j].min) / rangedTags[j].dif * 2;
						newRnd = Mathf.Max(0,1 - Mathf.Abs(1 - newRnd));

						val += newRnd;
						// Only the first range with a matching name counts for each value tag.
						break;
					}
				}

			}			
		}

		// With the default baseMulRnd (0,1,0) only the range score counts; x adds a constant and z
		// weights the random value, and the sum is scaled by the variant's globalMul.
		return (baseMulRnd.x + baseMulRnd.y * val + baseMulRnd.z * rndValue) * globalMul;
	}
}

public class BlockStateConditionalRoll : IRoll
{
	public float chance;
	public BlockStateConditional bsc;

    public float Chance {
		get { return chance; }
		set { chance = value; }
	}

    public BlockStateConditionalRoll() { }

	public BlockStateConditionalRoll(BlockStateConditional bsc, float chance) {
		this.bsc = bsc;
		this.chance = chance;
	}
}

public class BlockStateRoll : IRoll
{
	public float chance;
	public BlockState blockState;

	public float Chance {
		get { return chance; }
		set { chance = value; }
	}
	public BlockStateRoll(BlockState blockState, float chance) {
		this.blockState = blockState;
		this.chance = chance;
	}
}

public struct RangedTag
{
    public string name;
    public float min;
    public float max;
    public float dif;

    /// <summary>
    /// dif is cached so GetValue divides by it instead of recomputing max - min.
    /// </summary>
    public RangedTag(string name, float min, float max)
    {
        this.name = name;
        this.min = min;
        this.max = max;
        dif = max - min;
    }
}
