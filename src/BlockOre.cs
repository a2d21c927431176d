/*
 * An ore block that exists only inside stone. It can be placed only where the registered "stone"
 * block stands, and it takes over that stone's type, storing it directly as its metadata.
 * Hardness, extended metadata, particle count, connection base and base-layer color are all
 * delegated to that stone block. PostSetup fetches the stone block from the registry, so these
 * calls depend on PostSetup having run. Render layer 0 shows the stone; other layers show the ore,
 * tinted by its color ID or white.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BlockOre : BlockConnected
{
	public const string ORE = "ore";

	public const string STONE = "stone";

	public const string COLORID = "colorid";

	public const string ICON = "icon";

	protected string IconName;

	public static ClassData<Block> ClassData
	{
		get
		{
			return new ClassData<Block>(ORE, (string name, NBTCompound data) => SetBlockProperties(new BlockOre(name), data));
		}
	}

	protected override NBTReader CreatePropertyReader()
	{
		return base.CreatePropertyReader()
			.Add<string>(COLORID, v => OreColorID = ColorIDRegistry.GetColorID(v))
			.Add<string>(ICON, v => IconName = v);
	}

	/// <summary>
	/// -1 means no "colorid" was given; GetColor then paints the ore layers white.
	/// </summary>
	protected int OreColorID = -1;

	public BlockOre(string name)
		: base(name)
	{
		// The icon defaults to the block name and can be overridden by "icon"; CreateModel uses
		// it.
		IconName = Name;
	}

	public override void PostSetup()
	{
		// The explicit cast throws if the registry entry is not a BlockStone.
		StoneBase = (BlockStone)Registry[STONE];
	}

	public override uint GetExtMetadata(World world, BlockPos blockPos, BlockState blockState)
	{
		return StoneBase.GetExtMetadata(world, blockPos, blockState);
	}

	public override float GetHardness(World world, BlockPos blockPos, BlockState state)
	{
		return StoneBase.GetHardness(world, blockPos, state);
	}

	public override List<BlockState> CreateBlockStates()
	{
		List<BlockState> list = new List<BlockState>();
		// Enum.GetValues returns values sorted by magnitude. Placement looks up blockStates by
		// stone type value, so the enum values must run 0, 1, 2, … without gaps.
		Array values = Enum.GetValues(typeof(BlockStone.StoneType));
		foreach (BlockStone.StoneType item in values)
		{
			// Metadata is the stone type's numeric value, with no other properties packed in.
			list.Add(new BlockState(this, (byte)item));
		}
		blockStates = list.ToArray();
		defaultState = blockStates[0];
		return list;
	}

	public BlockStone StoneBase { get; set; }

	public override BlockState GetConnectionBase(BlockState blockState)
	{
		// The ore's metadata is turned back into a stone type to get the matching stone state for
		// connection checks.
		return StoneBase.GetBlockStateForStoneType((BlockStone.StoneType)blockState.Metadata);
	}

	public override ItemUseSession OnUseAsItem(World world, EntityPlayer player, ItemStack stack, Vector2 aimPos, ActionMode mode)
	{
		if (stack.Item is ItemBlock itemBlock)
		{
			BlockPos blockPos = ItemUseSession.GetBlockPos(aimPos, mode);
			// The player must be allowed to edit the position, and the target must currently be
			// stone.
			if (player.CanPlayerEdit(blockPos, stack) && CanPlaceAt(world, blockPos))
			{
				BlockState blockStateForPlacement = GetBlockStateForPlacement(world, player, stack, blockPos, aimPos, mode);
				if (itemBlock.PlaceBlockAt(stack, player, world, blockPos, aimPos, blockStateForPlacement))
				{
					ItemBlock.itemPlaceSound.Play(aimPos, false);
					int placeCooldown = PlaceCooldown;
					// A positive cooldown returns a session holding an empty item with that
					// cooldown. Otherwise a shared preset is returned for the primary or the
					// secondary action.
					if (placeCooldown > 0)
					{
						return new ItemUseSession(Items.EMPTY, mode, placeCooldown);
					}
					return (mode == ActionMode.Primary) ? ItemBlock.FGOK : ItemBlock.BGOK;
				}
			}
		}
		return ItemUseSession.FAIL;
	}

	public override bool CanPlaceAt(World world, BlockPos blockPos)
	{
		return world.GetBlockState(blockPos).Block == StoneBase;
	}

	public override BlockState GetBlockStateForPlacement(World world, EntityPlayer player, ItemStack stack, BlockPos blockPos, Vector2 hit, ActionMode mode)
	{
		BlockState blockState = world.GetBlockState(blockPos);
		if (blockState.Block == StoneBase)
		{
			// The stone is replaced by the ore state for the same stone type.
			return blockStates[(int)StoneBase.Props.StoneType((uint)blockState.Metadata)];
		}
		if (blockState.Block == this)
		{
			// An existing ore of this kind keeps its current state.
			return blockState;
		}
		return DefaultState;
	}

	public override BlockModel CreateModel()
	{
		return new BlockModelOre(IconName, StoneBase);
	}

	public override void GetColor(World world, BlockPos blockPos, ColorCollector collector, int renderLayer, uint blockProperties)
	{
		// Layer 0 is the stone underneath, so it takes the stone's own color.
		if (renderLayer == 0)
		{
			StoneBase.GetColor(world, blockPos, collector, renderLayer, blockProperties);
		}
		else if (OreColorID != -1)
		{
			// The ore color is set first; the stone is then consulted with an extra argument of 1.
			world.GetColor(blockPos, OreColorID, collector, ColorCollector.SetOp);
			StoneBase.GetColor(world, blockPos, collector, renderLayer, blockProperties, 1);
		}
		else
		{
			ColorHelper.white.GetColor(world, blockPos, 0, collector, ColorCollector.SetOp);
		}
	}

	public override int GetParticleCount(World world, BlockPos blockPos, BlockState blockState, float energy)
	{
		return StoneBase.GetParticleCount(world, blockPos, blockState, energy);
	}

}
