/*
 * Builds the set of distinct block states for a block from its property set. Every metadata value
 * that fits in the set's real bits gets a slot in a lookup array, which is handed to setter. Valid
 * values other than the default get their own BlockState. Invalid values and the default value
 * share the one default state. The returned list starts with that default state.
 */
using System;
using System.Collections.Generic;

public static class BlockHelper
{
    public static List<BlockState> CreateBlockStates(Block block, BlockPropertySet blockPropertySet, Action<BlockState> defSetter, Action<BlockState[]> setter)
    {
        var blockStates = new List<BlockState>();

        var dummyMeta = block.DefaultMetadata;
        // Metadata is cast to byte below, so more than 8 real bits could not be indexed.
        if (blockPropertySet.RealBitsUsed > 8)
        {
            throw new Exception($"Attempting to use more than {8} real bits of metadata");
        }
        // Example: 3 real bits give 8 slots, metadata 0 through 7.
        var numStates = 1 << blockPropertySet.RealBitsUsed;
        var tmpStates = new BlockState[numStates];

        var defState = new BlockState(block, dummyMeta);
        blockStates.Add(defState);
        // The caller receives the default state before the lookup array, which is only passed to
        // setter after the loop.
        defSetter(defState);
        for (int i = 0; i < numStates; i++)
        {
            var meta = (byte)i;
            if (defState.Metadata != meta && blockPropertySet.IsValid(meta, true))
            {
                var state = new BlockState(block, meta);
                tmpStates[meta] = state;
                blockStates.Add(state);
            }
            else
            {
                // Invalid and default slots point at defState, so every in-range index resolves to
                // a state.
                tmpStates[meta] = defState;
            }
        }
        setter(tmpStates);

        return blockStates;
    }
}
