/*
 * Tool item whose use opens a session that starts in the Using state; start tells the firearm
 * carry model to begin using, each tick does nothing, and finish tells the model to stop. The item
 * supplies its own carry model, locks the carrier's facing while held, and reloading only logs a
 * message and reports false.
 */
using UnityEngine;

public class ItemFirearm : Item
{
	public static ClassData<Item> ClassData
	{
		get
		{
			return new ClassData<Item>("firearm", (string name, NBTCompound nbt) =>
			{
				return Item.SetItemPropertiesBasic(new ItemFirearm(name), nbt);
			});
		}
	}

	public ItemFirearm(string name) : base(name) {}

	public override int MaxStackSize => 1;

	public override ItemUseSession OnItemUse(CarryComponent carryHandler, Vector2 aimPos, ActionMode mode)
	{
		// The session holds the currently held stack and a cooldown of 4, and begins already in
		// the Using state.
		return new ItemUseSession(carryHandler.Holding, mode, 4) { State = ItemUseSession.SessionState.Using };
	}
	
	/// <summary>
	/// When the carry model is not a CarryModelFirearm, the as-cast yields null and the call is
	/// skipped; finish below behaves the same way.
	/// </summary>
	public override void OnItemUseStart(CarryComponent carryHandler, Vector2 aimPos, ActionMode mode)
	{
		(carryHandler.CarryModel as CarryModelFirearm)?.StartUsing(carryHandler);
	}

	public override void OnItemUseTick(CarryComponent carryHandler, Vector2 aimPos)
	{
	}

	public override void OnItemUseFinish(CarryComponent carryHandler, Vector2 aimPos)
	{
		(carryHandler.CarryModel as CarryModelFirearm)?.StopUsing(carryHandler);
	}
	
	public override ICarryModelProvider GetCarryModelProvider(CarryComponent carryHandler, ItemStack itemStack)
	{
		return new FirearmModelProvider();
	}

	public override bool LockDirection(CarryComponent carryHandler, ItemStack itemStack) => true;

	public override bool Reload(CarryComponent carryHandler, ItemStack itemStack)
	{
		Debug.Log("Firearm reload stub");
		return false;
	}

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack) => tab == CreativeTabs.Tools;

	/// <summary>
	/// Each request from GetCarryModelProvider gets a new provider, which instantiates a
	/// CarryModelFirearm under the firearm name.
	/// </summary>
	protected class FirearmModelProvider : ICarryModelProvider
	{
		public CarryModel GetCarryModel(CarryComponent carryHandler)
		{
			return InstantiateCarryModel<CarryModelFirearm>("firearm");
		}
	}
}
