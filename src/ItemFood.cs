/*
 * Food item whose use is a held session: OnItemUse opens a session in the Using state, each tick
 * logs the tick count and marks success once 100 ticks are reached, and finishing marks success
 * however long the use lasted.
 */
using UnityEngine;

public class ItemFood : Item
{
	public static ClassData<Item> ClassData
	{
		get
		{
			return new ClassData<Item>("food", (string name, NBTCompound nbt) =>
			{
				// Items built from data always get a satiety of 1; the data is not consulted for
				// it.
				return Item.SetItemPropertiesBasic(new ItemFood(name, 1f), nbt);
			});
		}
	}
	
	public float Satiety { get; private set; }

	public ItemFood(string name, float satiety) : base(name)
	{
		Satiety = satiety;
	}

	public override ItemUseSession OnItemUse(CarryComponent carryHandler, Vector2 aimPos, ActionMode mode)
	{
		return new ItemUseSession(carryHandler.Holding, mode, 16) { State = ItemUseSession.SessionState.Using };
	}

	public override void OnItemUseTick(CarryComponent carryHandler, Vector2 aimPos)
	{
		ItemUseSession session = carryHandler.ItemSession;
		Debug.Log("Eating Food Ticks: " + session.UseTicks);
		// At a UseTicks of 100 or more the session is set to Success; below that it stays Using.
		if (session.UseTicks >= 100)
		{
			session.State = ItemUseSession.SessionState.Success;
		}
	}

	public override void OnItemUseFinish(CarryComponent carryHandler, Vector2 aimPos)
	{
		ItemUseSession session = carryHandler.ItemSession;
		Debug.Log("Done Eating Food Ticks: " + session.UseTicks);
		// Success is set unconditionally, so releasing early, e.g. at tick 10, also ends as a
		// success.
		session.State = ItemUseSession.SessionState.Success;
	}

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack) => tab == CreativeTabs.Food;
}
