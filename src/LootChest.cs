/*
 * Places loot chests during chunk generation. A per-chunk coordinate hash decides whether a chest
 * appears, which column it uses, whether it is metal and how many stacks it holds. The stack
 * contents come from a weighted random draw. The registries are read once in the static
 * constructor, and a shared four-slot buffer is reused for every chest.
 */
using AccidentalNoise;using System.Collections.Generic;
using UnityEngine;
public static class LootChest
{
	private static readonly float totalChances;
	private static readonly BlockState woodChest;
	private static readonly BlockState metalChest;
	private static readonly ItemStack[] lootStacks;
	private static string[] lootNames;
	private static float[] lootChances;
	private static ItemStack[] stackQueue;
	static LootChest()
	{
		lootNames = new string[9] { "tracksuit", "snowsuitoutfit", "fielduniform", "firestarter", "pickaxe", "flashlight", "medkit", "duckcall", "oreiron" };
		// These are relative weights, not probabilities; they sum to 2.8. For example, pickaxe is
		// picked about 0.66 / 2.8, roughly 23.6%, of the time.
		lootChances = new float[9] { 0.05f, 0.25f, 0.1f, 0.5f, 0.66f, 0.66f, 0.2f, 0.05f, 0.33f };
		stackQueue = new ItemStack[4];
		woodChest = Block.Registry["woodchest"].DefaultState;
		metalChest = Block.Registry["metalchest"].DefaultState;
		lootStacks = new ItemStack[lootNames.Length];
		for (int i = 0; i < lootNames.Length; i++)
		{
			totalChances += lootChances[i];
			lootStacks[i] = new ItemStack(Item.Registry[lootNames[i]], 1);
		}
	}
	public static void Generate(Chunk chunk)
	{
		ChunkPos pos = chunk.Pos;
		int hash = ChunkGeneratorBiome.CoordHashCode(chunk.BlockPos);
		// Only hash values divisible by 3 get a chest, so about one chunk in three.
		if (hash % 3 == 0)
		{
			Block stone = Blocks.STONE.Block;
			Block dirt = Blocks.DIRT.Block;
			Block air = Blocks.AIRBLOCK;
			// Worked example: hash 48 passes 48 % 3 == 0, and 48 >> 4 = 3 gives column 3. Since
			// the hash is non-negative, the column is always 0 to 15.
			int column = (hash >> 4) % 16;
			BlockPos blockPos = chunk.BlockPos;
			bool onGround = false;
			// Scans local heights 0 to 14 at z 0. The chest goes on the first air block whose
			// block below has a stone or dirt connection base. If no such spot exists, no chest is
			// placed.
			for (int i = 0; i < 15; i++)
			{
				BlockState blockState = chunk.GetBlockState(new BlockPos(column, i, 0));
				if (blockState.Block == air && onGround)
				{
					CreateLootChest(chunk, blockPos + new BlockPos(column, i, 0), hash);
					break;
				}
				Block baseBlock = blockState.Block.GetConnectionBase(blockState).Block;
				onGround = baseBlock == stone || baseBlock == dirt;
			}
		}
	}
	private static void CreateLootChest(Chunk chunk, BlockPos pos, int pseudoRandom)
	{
		// Continuing hash 48: 48 >> 5 = 1, and 1 % 5 is not 0, so the chest is wood. Then (48 >>
		// 7) & 1 = 0 gives 1 stack. Wood chests get 1 or 2 stacks and metal chests get 3 or 4.
		bool metal = (pseudoRandom >> 5) % 5 == 0;
		BlockState blockState = (metal ? metalChest : woodChest);
		chunk.SetBlockState(pos, blockState, SetMode.Flood);
		BlockEntityChest blockEntityChest;
		if ((blockEntityChest = chunk.GetBlockEntity(pos) as BlockEntityChest) != null)
		{
			SlotContainer slotContainer = blockEntityChest.ProvideContainer("");
			int stackCount = (pseudoRandom >> 7 & 1) + (metal ? 3 : 1);
			ItemStack[] chestLoot = GetChestLoot(stackQueue, stackCount);
			for (int i = 0; i < stackCount; i++)
			{
				slotContainer[i].Tram = chestLoot[i];
			}
		}
	}
	/// <summary>
	/// For each slot, draws a value in [0, totalChances] and walks the running weight sum. A draw
	/// of 1.0 passes 0.05, 0.3, 0.4 and 0.9, then stops at 1.56, which is index 4 (pickaxe). The
	/// draw uses UnityEngine.Random, not the hash. The count is clamped to the buffer's length.
	/// </summary>
	public static ItemStack[] GetChestLoot(ItemStack[] buffer, int count)
	{
		count = Mathf.Min(count, buffer.Length);
		for (int i = 0; i < count; i++)
		{
			float draw = Random.Range(0f, totalChances);
			float cumulative = 0f;
			for (int j = 0; j < lootChances.Length; j++)
			{
				cumulative += lootChances[j];
				if (draw <= cumulative)
				{
					buffer[i] = lootStacks[j];
					break;
				}
			}
		}
		return buffer;
	}
}
