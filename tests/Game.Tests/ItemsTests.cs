/*
 * Drives a standalone MainScene through the host with simulated input and checks the world after
 * each action. Ground finds solid footing beside the player, and Use puts a stack in the seventh
 * hotbar slot, selects it, aims and presses a button. The tests then read block states, carry
 * models, hotbar stacks and global flags. The last test starts the host twice on one data
 * directory, so animals spawned in the first run must come back from the save.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Blocks used and wrenched, items used in turn, animals saved with their chunk, in a standalone world started by the host.
/// </summary>
public class ItemsTests : HostTest
{
	/// <summary>
	/// Walks down from the player's block, shifted dx columns, until the first non-air block. For
	/// example, a player at y 5 over ground at y 2 checks y 5, 4 and 3 and returns (x + dx, 2).
	/// Callers take Up() of the result to get the air cell above for placing.
	/// </summary>
	static BlockPos Ground(EntityPlayer p, int dx)
	{
		BlockPos pos = p.BlockPos + new Vector2Int(dx, 0);
		while (p.World.GetBlockState(pos) == Blocks.AIR) pos = pos.Down();
		return pos;
	}

	/// <summary>Holds the item in slot 7 and uses it at the aim; frames 0 leaves the button held.</summary>
	static void Use(EntityPlayer p, string item, Vector2 aim, string button = "primary", int frames = 6)
	{
		// Index 6 is the slot that Alpha7 selects. A count of 2 leaves one item after a single
		// use, which the firestarter check relies on.
		p.ProvideContainer()[6].Tram = new ItemStack(Item.Registry[item], 2);
		Tap("Alpha7");
		Frames(15);
		Aim(aim);
		// With frames 0 the button stays pressed after this returns, so the caller must release it
		// itself.
		if (frames == 0) Input.Set(button, true);
		else Hold(button, frames);
	}

	[Fact]
	public void DoorTogglesChestHandsBackAndWrenchTurns()
	{
		Start("MainScene", 300);
		EntityPlayer p = Game.Instance.Player;
		World w = p.World;
		BlockPos door = Ground(p, 2).Up(), chest = Ground(p, -2).Up();
		Use(p, "door", door.Vector2);
		// The properties are taken once, but Metadata is read again for each assert because every
		// use replaces the block state.
		BlockDoor.Properties props = ((BlockDoor)w.GetBlockState(door).Block).Props;
		Tap("use");
		Assert.True(props.Ajar(w.GetBlockState(door).Metadata));
		// Aiming one block higher shows that using that cell also closes the door.
		Aim(door.Up().Vector2);
		Tap("use");
		Assert.False(props.Ajar(w.GetBlockState(door).Metadata));
		// The facing is saved before the wrench is used, so the next assert proves the wrench
		// flipped it.
		bool facing = props.FacingRight(w.GetBlockState(door).Metadata);
		Use(p, "wrench", door.Vector2);
		Assert.NotEqual(facing, props.FacingRight(w.GetBlockState(door).Metadata));
		Use(p, "woodchest", chest.Vector2);
		// Replaces the leftover chest stack with one snack. The sneak-use must empty the hand, and
		// the plain use then hands the snack back.
		p.ProvideContainer()[6].Tram = new ItemStack(Item.Registry["snack"], 1);
		Input.Set("sneak", true);
		Tap("use");
		Input.Set("sneak", false);
		Assert.True(p.Hotbar.GetActiveItemStack().Empty);
		Tap("use");
		Assert.Equal("snack", p.Hotbar.GetActiveItemStack().Item.Name);
	}

	[Fact]
	public void ItemsUsedInTurnDoTheirEffect()
	{
		Start("MainScene", 300);
		EntityPlayer p = Game.Instance.Player;
		World w = p.World;
		CarryComponent c = p.CarryHandler;
		BlockPos fire = Ground(p, 2).Up(), torch = Ground(p, -3).Up(), dirt = Ground(p, -2), erase = Ground(p, 3);
		// The button is held, so after 20 frames the firearm model reports Using; it is released
		// before the next item.
		Use(p, "firearm", p.Position + Vector2.right * 3, frames: 0);
		Frames(20);
		Assert.True(((CarryModelFirearm)c.CarryModel).Using);
		Input.Set("primary", false);
		Use(p, "firestarter", fire.Vector2);
		Assert.Equal("campfire", w.GetBlockState(fire).Block.Name);
		Assert.Equal(1, p.Hotbar.GetActiveItemStack().Count);
		// The seed is used on the ground block itself, not the cell above, and that block must
		// become grass.
		Use(p, "seed", dirt.Vector2);
		Assert.Equal(Blocks.GRASS, w.GetBlockState(dirt));
		Use(p, "torch", torch.Vector2);
		Assert.IsType<BlockEntityFire>(w.GetBlockEntity(torch));
		Use(p, "debugeraser", erase.Vector2);
		Assert.Equal(Blocks.AIR, w.GetBlockState(erase));
		Use(p, "debugloupe", dirt.Vector2);
		Assert.Contains("grass", Game.Instance.Notification.Text);
		Use(p, "debuglight", p.Position);
		Assert.False(Game.Instance.LightSystem.LightProcessor.Enabled);
		Use(p, "debuggrid", p.Position);
		Assert.True(PixelCamera.ShowGrid);
		// ShowGrid is static, so it is turned off again before later checks and tests.
		PixelCamera.ShowGrid = false;
		Use(p, "debugday", p.Position + Vector2.right);
		Assert.NotEqual(Vector2.zero, PlanetOrientation.OverrideOrientation);
		// The secondary button on the same item clears the override that the primary use set.
		Use(p, "debugday", p.Position, "secondary");
		Assert.Equal(Vector2.zero, PlanetOrientation.OverrideOrientation);
		Use(p, "flashlight", p.Position);
		Assert.IsType<CarryModelFlashlight>(c.CarryModel);
		Hold("jump", 12);
		Use(p, "debugfeather", p.Position);
		Assert.Equal(PlayerStateType.Fly, p.StateComponent.CurrentStateType);
		Use(p, "snack", p.Position, frames: 0);
		Frames(20);
		Assert.Equal(ItemUseSession.SessionState.Using, c.ItemSession.State);
	}

	[Fact]
	public void AnimalsAreSavedWithTheirChunkAndReloaded()
	{
		// The options object is kept so the second Start reuses the same DataPath and loads what
		// the first run saved.
		Host.Options o = new Host.Options { Scene = "MainScene", Frames = 300, DataPath = NewDir() };
		Start(o);
		EntityPlayer p = Game.Instance.Player;
		string[] eggs = { "spawnduck", "spawnchicken", "spawnfrog", "spawncrab", "spawnmaggot", "spawnpitball" };
		// Eggs go 3 blocks apart, at x offsets -8, -5, -2, 1, 4 and 7, one block up.
		for (int i = 0; i < eggs.Length; i++) Use(p, eggs[i], p.Position + new Vector2(3 * i - 8, 1));
		Frames(300);
		Vector2 ball = p.World.GetEntities<EntityPitBall>()[0].Position;
		Running.Quit();
		Frames(1);
		// Only 30 frames are needed in the second run, since the animals come from the save and
		// are not spawned again.
		o.Frames = 30;
		Start(o);
		IEnumerable<string> animals = Game.Instance.World.GetEntities<EntityLiving>(null, a => !(a is EntityPlayer)).Select(a => a.Name);
		// Compares the living entities other than the player, sorted by name. The pit ball is
		// checked separately, by its position.
		Assert.Equal(new[] { "chicken", "crabby", "duck", "froggo", "maggot" }, animals.OrderBy(n => n));
		Assert.Equal(ball, Game.Instance.World.GetEntities<EntityPitBall>()[0].Position);
	}
}
