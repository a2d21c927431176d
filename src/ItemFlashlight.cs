/*
 * Tool item with no use behaviour of its own; while held it supplies a flashlight carry model
 * through a nested provider and locks the carrier's facing direction. It stacks to one and appears
 * in the tools tab.
 */
using UnityEngine;

public class ItemFlashlight : Item
{
	public static ClassData<Item> ClassData
	{
		get
		{
			return new ClassData<Item>("flashlight", (string name, NBTCompound nbt) =>
			{
				return Item.SetItemPropertiesBasic(new ItemFlashlight(name), nbt);
			});
		}
	}

	public ItemFlashlight(string name) : base(name) {}

	public override int MaxStackSize => 1;

	public override ICarryModelProvider GetCarryModelProvider(CarryComponent carryHandler, ItemStack itemStack)
	{
		return new FlashlightModelProvider();
	}

	public override bool LockDirection(CarryComponent carryHandler, ItemStack itemStack) => true;

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack) => tab == CreativeTabs.Tools;

	/// <summary>
	/// Builds a CarryModelFlashlight under the flashlight name each time a carry model is
	/// requested.
	/// </summary>
	protected class FlashlightModelProvider : ICarryModelProvider
	{
		public CarryModel GetCarryModel(CarryComponent carryHandler)
		{
			return InstantiateCarryModel<CarryModelFlashlight>("flashlight");
		}
	}
}
