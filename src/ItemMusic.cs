/// <summary>
/// Debug item that plays a named sound at the aimed position on each client-side use. Builder reads
/// the sound name from the item data under "sound", defaulting to "bgm" when the key is absent,
/// constructs the item with it and then applies the basic item properties.
/// </summary>
public class ItemMusic : Item
{
	public static ClassData<Item> ClassData
	{
		get
		{
			return new ClassData<Item>("music", Builder);
		}
	}

	public static ItemMusic Builder(string name, NBTCompound nbt)
	{
		string soundName = "bgm";

		#pragma warning disable CS0618
		NBTReader.Init
		.Add<string>("sound", v => soundName = v)
		.Run(nbt);
		#pragma warning restore CS0618

		ItemMusic item = new ItemMusic(name, soundName);
		SetItemPropertiesBasic(item, nbt);
		return item;
	}

	public string SoundName { get; private set; }

	public ItemMusic(string name, string soundName) : base(name)
	{
		this.SoundName = soundName;
	}

	public override ItemUseSession OnItemUse(CarryComponent carryHandler, UnityEngine.Vector2 aimPos, ActionMode mode)
	{
		Sound.Play(SoundName, aimPos);
		return ItemUseSession.OK;
	}

	public override bool ClientOnlyUse(ItemStack itemStack) => true;

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack) => tab == CreativeTabs.DebugTools;
}
