/*
 * Mining tool that breaks blocks over time. OnItemUse checks edit and break rights, that the cell
 * is not air and that it can be reached, then spawns a block-break entity at the cell centre and
 * opens an ItemUsePickAxe session bound to that cell. Each tick checks that the aim still points
 * at the same cell within range, updates the break entity's progress and plays hit effects every
 * sixth tick, and breaks the block once the ticks pass its hardness times 20. Finishing stops the
 * carry model and removes the break entity.
 */
using System;
using UnityEngine;

public class ItemPickAxe : Item
{
	public static ClassData<Item> ClassData => new ClassData<Item>("pickaxe", (name, nbt) => SetItemPropertiesBasic(new ItemPickAxe(name), nbt));

	/// <summary>
	/// Resolved per instance when the item is constructed.
	/// </summary>
	private readonly Sound swingSound = Sound.GetByName("tol_swing_pickaxe");

	public const float DEFAULT_PICKAXE_REACH = 4f;

	/// <summary>
	/// Per-item reach used by the start check and the particle raycast; the per-tick range check
	/// uses the DEFAULT_PICKAXE_REACH constant instead.
	/// </summary>
	public float reach = DEFAULT_PICKAXE_REACH;

	/// <summary>
	/// Reading a const declared further down is fine because constants are fixed at compile time;
	/// the particle types must already be registered when the item is built.
	/// </summary>
	protected int particleHitId = Game.Particles.GetTypeId(PICK_AXE_PARTICLES);

	private const string PICK_AXE_PARTICLES = "particleimpact";

	public ItemPickAxe(string name) : base(name) { }

	public override int MaxStackSize => 1;

	public override ItemUseSession OnItemUse(CarryComponent carryHandler, Vector2 aimPos, ActionMode mode)
	{
		EntityPlayer player = carryHandler.Player;
		ItemStack stack = carryHandler.Holding;
		World world = player.World;
		BlockPos pos = ItemUseSession.GetBlockPos(aimPos, mode);
		// The conditions short-circuit left to right, so the reach test runs only for an editable,
		// breakable, non-air cell.
		if (player.CanPlayerEdit(pos, stack) && world.MayBreak(pos, player, stack) && world.GetBlockState(pos) != Blocks.AIR && IsBlockAccessible(world, player, pos, aimPos, reach))
		{
			// The break entity sits at the cell centre, e.g. cell (3, 7) gives (3.5, 7.5).
			EntityBlockBreak entity = (Entities.BuildAddToWorld(world, "blockbreak", new Vector2(pos.X + 0.5f, pos.Y + 0.5f), true) as EntityBlockBreak);
			entity.WorkBlockPos = pos;
			entity.Progress = 1f;
			return new ItemUsePickAxe(carryHandler.Holding, mode, pos, 4) { entityBlockBreak = entity };
		}
		return ItemUseSession.FAIL;
	}

	/// <summary>
	/// Returns true in three cases: a background cell when the range check reports Air; a
	/// foreground cell in Air range only if its shape is empty; a foreground cell when the range is
	/// Ok. Every other combination returns false.
	/// </summary>
	protected bool IsBlockAccessible(World world, EntityPlayer player, BlockPos workPos, Vector2 aimPos, float reach)
	{
		Ranging.Range range = Ranging.CheckRange(player, aimPos, reach);

		if ((workPos.Layer == BlockLayer.BG && range == Ranging.Range.Air) ||
			(workPos.Layer == BlockLayer.FG && range == Ranging.Range.Air && (world.GetBlockShape(workPos) == BlockShapes.Empty)) ||
			(workPos.Layer == BlockLayer.FG && range == Ranging.Range.Ok))
		{
			return true;
		}
		return false;
	}

	public override void OnItemUseStart(CarryComponent carryHandler, Vector2 aimPos, ActionMode mode)
	{
		CarryModelPickaxe model = carryHandler.CarryModel as CarryModelPickaxe;
		if (model != null)
		{
			model.StartUsing(carryHandler);
		}
	}

	public override void OnItemUseTick(CarryComponent carryHandler, Vector2 aimPos)
	{
		ItemUseSession session = carryHandler.ItemSession;
		EntityPlayer player = carryHandler.Player;

		if (session is ItemUsePickAxe itemSession)
		{
			// The aimed cell is recomputed each tick using the session's original mode, so the
			// layer stays the same as at the start.
			BlockPos pos = ItemUseSession.GetBlockPos(aimPos, session.Mode);
			if (itemSession.WorkPos.Equals(pos))
			{
				Ranging.Range rangingResult = Ranging.CheckRange(player, aimPos, DEFAULT_PICKAXE_REACH);
				if (rangingResult == Ranging.Range.Ok || rangingResult == Ranging.Range.Air)
				{
					World world = player.World;
					BlockState blockState = world.GetBlockState(pos);
					Block block = blockState.Block;
					// Hardness is scaled by 20 and floored, e.g. hardness 1.5 gives 30, and the
					// block breaks on tick 31, since the test below is strictly greater.
					int ticksToMine = Mathf.FloorToInt(block.GetHardness(world, pos, blockState) * 20);
					if (session.UseTicks > ticksToMine)
					{
						itemSession.entityBlockBreak.Alive = false;
						Game.Instance.PlayerHandler.BreakBlock(player.World, player, session.Stack, pos);
						session.State = ItemUseSession.SessionState.Success;
						Game.Instance.Debug.LogGeneric("", 2);
					}
					else
					{
						// Hit sound, progress update, particles and swing sound fire on ticks 3,
						// 9, 15 and so on, once every six ticks.
						if (session.UseTicks % 6 == 3)
						{
							global::Sound hitSound = block.GetBlockHitSound(world, player, pos, blockState);
							hitSound?.Play(aimPos, false);
							// Progress is the fraction mined so far, e.g. tick 15 of 30 gives 0.5.
							itemSession.entityBlockBreak.Progress = (float)session.UseTicks / ticksToMine;
							CollisionParticles(player, pos, aimPos);
							swingSound.Play(player.Position);
						}
					}
					// Returning here leaves the session state alone, so mining continues on the
					// next tick unless it just succeeded.
					return;
				}
			}
		}

		// Reached when the session is not a pickaxe session, the aim has moved to another cell, or
		// the range check gave anything other than Ok or Air.
		session.State = ItemUseSession.SessionState.Failure;
	}

	public override void OnItemUseFinish(CarryComponent carryHandler, Vector2 aimPos)
	{
		CarryModelPickaxe model = carryHandler.CarryModel as CarryModelPickaxe;
		if (model != null)
		{
			model.StopUsing(carryHandler);
		}
		// The break entity is removed here whether mining succeeded or failed.
		if (carryHandler.ItemSession is ItemUsePickAxe itemSession && itemSession.entityBlockBreak != null)
		{
			itemSession.entityBlockBreak.Die();
		}
	}

	public override ICarryModelProvider GetCarryModelProvider(CarryComponent carryHandler, ItemStack itemStack)
	{
		return new PickAxeModelProvider();
	}

	public void CollisionParticles(EntityPlayer entityPlayer, BlockPos workPos, Vector2 aimPos)
	{
		// The ray starts a quarter unit above the player's position.
		Vector2 currentPos = entityPlayer.Position + new Vector2(0, 0.25f);

		Vector2 dir = aimPos - currentPos;
		float mag = dir.magnitude;
		Vector2 raycastOffset = dir.normalized;
		float distance = reach;
		// The aim is clamped to reach: with reach 4 and an aim 6 units away, the aim point is
		// pulled back to 4 units along the same direction; nearer aims keep their own distance.
		if (mag > distance)
		{
			aimPos = currentPos + raycastOffset * distance;
		}
		else
		{
			distance = mag;
		}

		World world = entityPlayer.World;
		BlockRayCast blockRayCast = BlockRayCast.RayCast(world, currentPos, raycastOffset, distance, 1);
		Vector2 collisionPos = aimPos;
		// The ray's hit point is used only when it lands on the cell being mined; otherwise
		// particles appear at the aim point, which may have been clamped above.
		if (blockRayCast.Result.collider != null && blockRayCast.BlockPos == workPos)
		{
			collisionPos = blockRayCast.Result.point;
		}

		BlockState blockState = world.GetBlockState(workPos);
		float force = 1.5f;
		int particleCount = blockState.Block.GetParticleCount(world, workPos, blockState, force);
		if (particleCount > 0)
		{
			// The block's particle count is raised by half and truncated, e.g. 10 becomes 15 and 3
			// becomes 4.
			particleCount = (int)(particleCount * 1.5f);
			ParticleImpact particle = Game.Particles.Get(particleHitId) as ParticleImpact;
			if (particle != null)
			{
				// The block writes its colours into the buffer shared by every hit from this item.
				blockState.Block.ParticleColor(world, workPos, blockState, colorBuffer);
				particle.SetGradient(colorBuffer);
				particle.Count = (short)particleCount;
				particle.Arc = 360f;
				particle.Position = collisionPos;
				particle.Emit();
			}
		}
	}

	private readonly Color[] colorBuffer = new Color[2];

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack) => tab == CreativeTabs.Tools;

	/// <summary>
	/// Session tied to one target cell and its break entity; it starts in the Using state with a
	/// default cooldown of 4.
	/// </summary>
	protected class ItemUsePickAxe : ItemUseSession
	{
		public BlockPos WorkPos { get; }
		public EntityBlockBreak entityBlockBreak;

		public ItemUsePickAxe(ItemStack stack, ActionMode mode, BlockPos workPos, int cooldown = 4) : base(stack, mode, cooldown)
		{
			this.WorkPos = workPos;
			State = SessionState.Using;
		}
	}

	protected class PickAxeModelProvider : ICarryModelProvider
	{
		public CarryModel GetCarryModel(CarryComponent carryHandler)
		{
			return InstantiateCarryModel<CarryModelPickaxe>("pickaxe");
		}
	}
}
