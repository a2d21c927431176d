/// <summary>
/// Throwable item registered under throwie with basic properties. Use opens a session already in
/// the Using state. On finish, a client only marks success. Otherwise, if the session's stack is
/// still the held stack, a grenade entity is built one look vector ahead of the player and launched
/// at the look vector times use ticks clamped to 5..50, so 70 ticks gives 50. A changed stack
/// fails. The item appears in the Tools tab.
/// </summary>
public class ItemThrowie : Item
{
	public const string THROWIE = "throwie";
	public const string GRENADE = "grenade";

	public static ClassData<Item> ClassData
	{
		get
		{
			return new ClassData<Item>(THROWIE, delegate(string name, NBTCompound nbt)
			{
				Item item = new ItemThrowie(name);
				return SetItemPropertiesBasic(item, nbt);
			});
		}
	}

	public float Satiety { get; private set; }

	public ItemThrowie(string name)
		: base(name)
	{
	}

	public override ItemUseSession OnItemUse(CarryComponent carryHandler, UnityEngine.Vector2 aimPos, ActionMode mode)
	{
		return new ItemUseSession(carryHandler.Holding, mode, 8)
		{
			State = ItemUseSession.SessionState.Using
		};
	}

	public override void OnItemUseFinish(CarryComponent carryHandler, UnityEngine.Vector2 aimPos)
	{
		ItemUseSession itemSession = carryHandler.ItemSession;
		EntityPlayer player = carryHandler.Player;
		if (Game.Instance.IsClient)
		{
			itemSession.State = ItemUseSession.SessionState.Success;
		}
		else if (itemSession.Stack == player.CarryHandler.Holding)
		{
			World world = player.World;
			UnityEngine.Vector2 lookVector = player.LookVector;
			float launchSpeed = UnityEngine.Mathf.Clamp(itemSession.UseTicks, 5, 50);
			((EntityGrenade)Entities.BuildAddToWorld(world, GRENADE, player.Position + lookVector, false))?.Launch(lookVector * launchSpeed);
			itemSession.State = ItemUseSession.SessionState.Success;
		}
		else
		{
			itemSession.State = ItemUseSession.SessionState.Failure;
		}
	}

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack)
	{
		return tab == CreativeTabs.Tools;
	}
}
