/*
 * Drives the player of a standalone MainScene world through simulated input and checks movement,
 * mining, placing, dropping, throwing, spawning, outfit baking and health changes. Each test calls
 * Start, which runs the host for 300 frames in a fresh data folder, then feeds buttons, axes and
 * aimed mouse positions through the helpers of HostTest, advancing the shared PlayerLoop between
 * inputs. The small helpers here find ground blocks, fill or search the player's container and
 * fetch spawned entities.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The player with the starter kit in a standalone world started by the host (MainScene).
/// </summary>
public class EntitiesTests : HostTest
{
	static EntityPlayer Start()
	{
		Start("MainScene", 300);
		return Game.Instance.Player;
	}

	/// <summary>
	/// Walks down from the player's row, dx columns across, and returns the first block that is not
	/// air.
	/// </summary>
	static BlockPos Ground(EntityPlayer p, int dx)
	{
		BlockPos pos = p.BlockPos + new Vector2Int(dx, 0);
		while (p.World.GetBlockState(pos) == Blocks.AIR) pos = pos.Down();
		return pos;
	}

	/// <summary>
	/// Puts one item into the slot, replacing whatever the slot held.
	/// </summary>
	static void Give(EntityPlayer p, int slot, string item) => p.ProvideContainer()[slot].Tram = new ItemStack(Item.Registry[item], 1);
	/// <summary>
	/// Checks every slot of the container, skipping empty ones, for a stack whose item has this
	/// name.
	/// </summary>
	static bool Holds(EntityPlayer p, string item) =>
		Enumerable.Range(0, p.ProvideContainer().Size).Any(i => !p.ProvideContainer()[i].Empty && ((ItemStack)p.ProvideContainer()[i].Tram).Item.Name == item);

	/// <summary>
	/// The first entity of type T the world lists, or null when there is none, as Find with an
	/// always-true match gives.
	/// </summary>
	static T Spawned<T>(EntityPlayer p) where T : EntityBase => p.World.GetEntities<T>().Find(e => true);

	[Fact]
	public void RunSlideCrouchAndJumpMoveThePlayer()
	{
		EntityPlayer p = Start();
		float x = p.Position.x;
		Input.SetAxis("Horizontal", 1);
		Frames(60);
		Assert.Equal(PlayerStateType.Run, p.StateComponent.CurrentStateType);
		Assert.True(p.Position.x > x + 1);
		// Pressing down while running starts a slide; once horizontal input stops, the slide
		// settles into a crouch.
		Input.SetAxis("Vertical", -1);
		Frames(10);
		Assert.Equal(PlayerStateType.Slide, p.StateComponent.CurrentStateType);
		Input.SetAxis("Horizontal", 0);
		Frames(60);
		Assert.Equal(PlayerStateType.Crouch, p.StateComponent.CurrentStateType);
		Input.SetAxis("Vertical", 0);
		Frames(30);
		float ground = p.Position.y;
		// Holding jump for four frames is enough for an upward velocity; the 120 frames after it
		// let the player land.
		Input.Set("jump", true);
		Frames(4);
		Assert.True(p.Velocity.y > 0);
		Input.Set("jump", false);
		Frames(120);
		// A jump let go at once is cut short.
		Tap("jump");
		Frames(10);
		Assert.True(p.Position.y < ground + 0.5f, p.Position.y + " " + ground);
	}

	[Fact]
	public void PickaxeMinesTheGroundAndDropsAnItem()
	{
		EntityPlayer p = Start();
		BlockPos ground = Ground(p, 1);
		// The number keys select the hotbar slot one below them, so Alpha2 gives slot 1, as Alpha3
		// giving slot 2 below shows.
		Tap("Alpha2");
		// The block name is read before mining, since the block turns to air afterwards.
		Aim(ground.Vector2);
		string block = p.World.GetBlockState(ground).Block.Name;
		Hold("primary", 900);
		Assert.Equal(Blocks.AIR, p.World.GetBlockState(ground));
		// The dropped block item lands by the player, who picks it up.
		Assert.True(Holds(p, block));
	}

	[Fact]
	public void GrabbedBlockIsPlacedInTheAir()
	{
		EntityPlayer p = Start();
		BlockPos ground = Ground(p, 2);
		Aim(ground.Vector2);
		// Grab takes the aimed ground block into the hand; holding primary on the air above then
		// places the same block there.
		Tap("grab");
		BlockPos above = ground.Up();
		Aim(above.Vector2);
		Hold("primary", 6);
		Assert.Equal(p.World.GetBlockState(ground).Block, p.World.GetBlockState(above).Block);
	}

	[Fact]
	public void HotbarKeySelectsDropThrowsTheItemAndItIsPickedUpAgain()
	{
		EntityPlayer p = Start();
		Tap("Alpha3");
		Assert.Equal(2, p.Hotbar.ActiveSlotNum);
		Aim(p.Position + Vector2.down);
		Tap("drop");
		Assert.True(p.Hotbar.GetActiveItemStack().Empty);
		EntityItem item = Spawned<EntityItem>(p);
		Assert.Equal("flashlight", item.ItemStack.Item.Name);
		// Pickable after 40 ticks; the detector then takes it back into the inventory.
		Frames(200);
		Assert.False(item.Alive);
		Assert.True(Holds(p, "flashlight"));
	}

	[Fact]
	public void GrenadeIsThrownOnReleaseAndRemovedAfterItsBurst()
	{
		EntityPlayer p = Start();
		Tap("Alpha5");
		Aim(p.Position + new Vector2(4, 4));
		Hold("primary", 30);
		EntityGrenade grenade = Spawned<EntityGrenade>(p);
		Assert.NotNull(grenade);
		// Counting the log lines first limits the exception check to lines written while the
		// grenade flies and bursts.
		int logged = UnityEngine.Debug.Lines.Count;
		Frames(400);
		Assert.DoesNotContain(grenade, p.World.GetEntities<EntityGrenade>());
		Assert.DoesNotContain(UnityEngine.Debug.Lines.Skip(logged), l => l.StartsWith("Exception: "));
	}

	[Fact]
	public void SpawnEggDuckWanders()
	{
		EntityPlayer p = Start();
		Give(p, 5, "spawnduck");
		Tap("Alpha6");
		Aim(p.Position + new Vector2(2, 1));
		Hold("primary", 3);
		EntityDuck duck = Spawned<EntityDuck>(p);
		Vector2 at = duck.Position;
		Frames(600);
		Assert.NotEqual(at, duck.Position);
	}

	[Fact]
	public void OutfitIsBakedIntoThePlayerSheet()
	{
		EntityPlayer p = Start();
		Frames(60);
		Assert.Equal(256, p.PlayerModel.RealTexture.width);
		Assert.All(p.PlayerModel.GetComponentsInChildren<SpriteRenderer>(true).Where(r => r.CompareTag("Player")), r => Assert.Same(p.PlayerModel.RealTexture, r.sharedMaterial.GetTexture("_RealTex")));
	}

	[Fact]
	public void LowerTakesHealthAndSneakHigherAddsFrost()
	{
		EntityPlayer p = Start();
		Tap("lower");
		Assert.Equal(0.9f, p.HealthComponent.Health, 3);
		Input.Set("sneak", true);
		Tap("higher");
		Input.Set("sneak", false);
		Assert.Equal(0.05f, p.HealthComponent.Frost, 3);
		DisplayHealth bars = ((EntityPlayerClient)p).HealthBar;
		// The bar width is the value times 100: 0.9 health gives 90 and 0.05 frost gives 5.
		Assert.Equal(90, bars[DisplayHealth.BarType.Health].rectTransform.sizeDelta.x, 3);
		Assert.Equal(5, bars[DisplayHealth.BarType.Frost].rectTransform.sizeDelta.x, 3);
	}

	[Fact]
	public void BlockSoundNamesPickTheirRowAndUnknownIsDefault()
	{
		Assert.Equal(SoundNames.HITSTONE, BlockHitSounds.GetBlockSound("stone").Name);
		// "lava" names no row, so the default break sound is expected.
		Assert.Equal(SoundNames.BREAK, BlockBreakSounds.GetBlockSound("lava").Name);
	}
}
