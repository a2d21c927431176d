/*
 * Tool item that plays a sound at the player's position and parents the playing source to the
 * player model, so the sound moves with the player. The sound name is read from data under
 * "sound", defaulting to "bgm", and resolved to a Sound object once in the constructor. Each use
 * returns one shared session with a cooldown of 8.
 */
using UnityEngine;

public class ItemNoiser : Item
{
	public static ClassData<Item> ClassData
	{
		get
		{
			return new ClassData<Item>("noiser", Builder);
		}
	}

	public static ItemNoiser Builder(string name, NBTCompound nbt)
	{
		string soundName = "bgm";

		#pragma warning disable CS0618
		NBTReader.Init
		.Add<string>("sound", v => soundName = v)
		.Run(nbt);
		#pragma warning restore CS0618

		ItemNoiser item = new ItemNoiser(name, soundName);
		SetItemPropertiesBasic(item, nbt);
		return item;
	}

	public Sound Sound { get; private set; }

	public ItemNoiser(string name, string soundName) : base(name)
	{
		this.Sound = Sound.GetByName(soundName);
	}

	public override ItemUseSession OnItemUse(CarryComponent carryHandler, Vector2 aimPos, ActionMode mode)
	{
		PlaySound(carryHandler.Player);
		return OkCooldown;
	}

	public void PlaySound(EntityPlayer player)
	{
		SoundSource source = Sound.Play(player.Position);
		// Play may return no source; the parenting step is then skipped.
		if (source != null)
		{
			source.transform.parent = player.PlayerModel.gameObject.transform;
		}
	}

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack) => tab == CreativeTabs.Tools;

	/// <summary>
	/// A single static instance, returned by every use of every noiser.
	/// </summary>
	public static ItemUseSession OkCooldown = new ItemUseSession(Items.EMPTY, ActionMode.None, 8);
}
