/*
 * Loads all blocks at startup in a fixed order: the registry with air, then the factory from
 * discovered class data, then blocks from NBT text assets, then block states, then models. Each
 * step uses what the earlier ones built. PostSetup and the common states run only after every
 * block's states exist. GetBlockStateByID then serves as the table from state ID to state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Blocks
{
    private static List<BlockState> blockStates = new List<BlockState>();

    public static Block AIRBLOCK;

    public static Factory2<NBTCompound, Block> Factory { get; private set; }

	public static BlockState AIR;
	public static BlockState STONE;
	public static BlockState DIRT;
	public static BlockState GRASS;
	public static BlockState WATER;

	public static void Init() {
        SetupRegistry();
        SetupFactory();
		SetupBlocks();
		SetupBlockStates();
		SetupModels();
	}

    public static void Shutdown() {
        Factory = null;
        Block.Registry.Close();
    }

    private static void SetupRegistry() {
        AIRBLOCK = new BlockAir("air");
        Block.InitRegistry(AIRBLOCK);
    }

    private static void SetupFactory() {
        Factory = new Factory2<NBTCompound, Block>(Block.Registry.DummyFunc);
        (new Auto<Block>()).GetClassDatas<ClassData<Block>>().ForEach(data => Factory.Register(data.Name, data.Builder));
    }

	private static void SetupBlocks() {
        TextAsset[] blockResources = Resources.LoadAll<TextAsset>("Blocks");
        foreach(TextAsset blockResource in blockResources) {
            NBTCompound blockData = NBTHelper.Read(new DataInput(blockResource.bytes));
            // Only assets whose root is named "blockdata" are read. Each compound entry's key is
            // the block name, its "type" string picks the builder, and entries that are not
            // compounds are skipped.
            if(blockData.Rootname.Equals("blockdata")) {
                foreach(var kv in blockData) {
                    string blockName = kv.Key;
                    var compoundData = kv.Value as NBTCompound;
                    if(compoundData != null) {
                        Block block = Factory.Build(compoundData.String("type"), blockName, compoundData);
                        Block.Registry.Register(block);
                    }
                }
            }
        }

        Block.Registry.Resolve();
    }

    private static void SetupBlockStates() {
        BlockState.AllowNewBlockStates = true;
        AIRBLOCK.SetupProperties();
        AIR = AIRBLOCK.CreateBlockStates()[0];
        blockStates.Clear();
        blockStates.Add(AIR);
        foreach(Block block in Block.Registry) {
            if(block != AIRBLOCK) {
                block.SetupProperties();
                var states = block.CreateBlockStates();
                foreach(var s in states) {
                    ushort id = s.StateID;
                    // The table grows to fit each state ID, and any gaps are filled with AIR. New
                    // states can only be created while AllowNewBlockStates is true.
                    while(id >= blockStates.Count) {
                        blockStates.Add(AIR);
                    }
                    blockStates[id] = s;
                }
            }
        }
        BlockState.AllowNewBlockStates = false;

        foreach(Block block in Block.Registry) {
            block.PostSetup();

        }

        CreateCommonBlockStates();

    }

    private static void CreateCommonBlockStates() {
        STONE = Block.Registry["stone"].DefaultState;
		DIRT = Block.Registry["dirt"].DefaultState;
		// The setter starts from 0, not from dirt's default metadata, and throws if dirt has no
		// "grass" property.
		GRASS = DIRT.PropertySet.Start.Set("grass", true).EndState;
		WATER = Block.Registry["water"].DefaultState;
    }

    private static void SetupModels() {
        foreach(Block block in Block.Registry) {
            block.SetupModel();
        }
    }

    public static BlockState GetBlockStateByID(ushort id) {
        // IDs past the table fall back to the entry at index 0: with 10 entries, ID 12 returns
        // blockStates[0].
        if(id >= blockStates.Count) {
            return blockStates[0];
        }
        return blockStates[id];
    }

}
