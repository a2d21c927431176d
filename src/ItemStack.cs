/*
 * Represents a quantity of one item plus optional NBT data. Count is clamped on every write to
 * between 0 and the item's max stack size, and merging relies on that clamp to work out the
 * overflow. Stacks are read from and written to NBT under id, count and data keys, and many
 * members forward to the item with this stack as context. Equality compares item, count and data.
 */
using System;
using UnityEngine;
public class ItemStack : ITram, IEquatable<ItemStack>
{
	private const string COUNT = "count";

	private const string DATA = "data";

	private const string ID = "id";

	public Item Item { get; private set; }

	private NBTCompound nbtData;

	private int count;

	public NBTCompound NBTData
	{
		get
		{
			// Reading NBTData creates an empty compound on first access, after which HasNBTData is
			// true; HasNBTData and TryNBTData check for data without creating any.
			return this.nbtData ?? (this.nbtData = new NBTCompound());
		}
		set
		{
			this.nbtData = value;
		}
	}

	public ItemStack(Item item, int count = 1)
	{
		this.Item = item;
		this.Count = count;
	}

	public ItemStack(ItemStack itemStack)
	{
		this.Item = itemStack.Item;
		this.Count = itemStack.Count;
		// Data is duplicated through Copy only when the source stack has any.
		if (itemStack.HasNBTData())
			this.NBTData = (NBTCompound)itemStack.NBTData.Copy();
	}

	public ItemStack(Item item, NBTCompound nbtData, int count = 1) : this(item, count)
	{
		this.NBTData = nbtData;
	}

	public ItemStack(NBTCompound nbtData)
	{
		// The stored id must name a registered item; the count is stored as a byte, so it reads as
		// 0 to 255 before the clamp.
		this.Item = Item.Registry[nbtData.String(ItemStack.ID)];
		this.Count = (int)nbtData.Byte(ItemStack.COUNT);
		// A missing data entry leaves the stack without data.
		this.NBTData = (nbtData.TryGetValue(ItemStack.DATA, out NBTCompound result) ? result : null);
	}

	public ItemStack MaxCopy()
	{
		ItemStack newStack = new ItemStack(this);
		// The count is set to the item's max, e.g. 64 for an item stacking to 64, whatever the
		// source held.
		newStack.Count =  newStack.Item.MaxStackSize;
		
		return newStack;
	}

	public int Count
	{
		get => this.count;
		// Every write is clamped: setting 70 on an item with max 64 stores 64, and a negative
		// value stores 0.
		set => this.count = Mathf.Clamp(value, 0, this.GetMaxStackSize());
	}

	public int GetMaxStackSize()
	{
		return this.Item.MaxStackSize;
	}

	public bool Empty
	{
		get
		{
			// Empty covers a zero count, the shared EMPTY stack itself, or a stack of the air
			// item.
			return this.Count <= 0 || this == Items.EMPTY || this.Item == Items.AIR;
		}
	}

	public bool StackIsAlike(ItemStack other)
	{
		if (this.Item.Equals(other.Item))
		{
			// Data only matches when both sides agree: both without, or both with equal compounds;
			// one with and one without never match.
			if (!this.HasNBTData() && !other.HasNBTData())
			{
				return true;
			}
			else if (this.HasNBTData() && other.HasNBTData())
			{
				return this.NBTData.Equals(other.NBTData);
			}
		}

		return false;
	}

	public bool CanMergeStack(ItemStack other)
	{
		// This stack must be below its max, its item must allow stacking here, and the stacks must
		// be alike; the other stack's count is not checked.
		return this.Count < this.GetMaxStackSize() && this.Item.IsStackable(this) && this.StackIsAlike(other);
	}

	public bool MergeStack(ItemStack other)
	{
		if (this.CanMergeStack(other))
		{
			// Overflow is handed back through the clamp: with max 64, merging 30 into 50 leaves
			// this at 64 and the other at 16.
			int sum = this.Count + other.Count;
			this.Count = sum;
			other.Count = sum - this.Count;
			return true;
		}
		return false;
	}

	public ItemStack Split(int count)
	{
		// The request is clamped to what this stack holds; asking for 0 or less returns the shared
		// EMPTY stack and changes nothing.
		count = Mathf.Clamp(count, 0, this.Count);
		if (count == 0)
		{
			return Items.EMPTY;
		}
		this.Count -= count;
		// The returned stack is a copy with its count replaced, e.g. splitting 5 off 12 leaves 7
		// here and returns 5.
		return new ItemStack(this) { Count = count };
	}

	public bool HasNBTData()
	{
		return this.nbtData != null;
	}

	public void ClearNBTData()
	{
		// Setting null removes the data; the next read of NBTData creates a fresh empty compound.
		this.NBTData = null;
	}

	public bool TryNBTData(out NBTCompound tag)
	{
		if (this.HasNBTData())
		{
			tag = this.NBTData;
			return true;
		}
		tag = null;
		return false;
	}

	public bool ClientUseOnly
	{
		get
		{
			return this.Item.ClientOnlyUse(this);
		}
	}

	public void OnHotbarGainFocus(CarryComponent carryHandler)
	{
		this.Item.OnHotbarGainFocus(carryHandler, this);
	}

	public void OnHotbarLoseFocus(CarryComponent carryHandler)
	{
		this.Item.OnHotbarLoseFocus(carryHandler, this);
	}

	public ICarryModelProvider GetCarryModelProvider(CarryComponent carryHandler)
	{
		return this.Item.GetCarryModelProvider(carryHandler, this);
	}

	public bool LockDirection(CarryComponent carryHandler)
	{
		return this.Item.LockDirection(carryHandler, this);
	}

	public bool Reload(CarryComponent carryHandler)
	{
		return this.Item.Reload(carryHandler, this);
	}

	public NBTCompound Write(NBTCompound nbt)
	{
		nbt.String(ItemStack.ID, this.Item.Name);
		// Count is written as a byte, the same form the NBT constructor reads back.
		nbt.Byte(ItemStack.COUNT, (byte)this.Count);
		if (this.HasNBTData())
		{
			// Data is written only when present, so reading back an entry without it yields a
			// stack without data.
			nbt[ItemStack.DATA] = this.NBTData;
		}
		return nbt;
	}

	public NBTCompound ToNBT()
	{
		return this.Write(new NBTCompound());
	}

	public string GetIcon()
	{
		return this.Item.GetIcon(this);
	}

	public int GetCount()
	{
		return Count;
	}

	public Color Color => Item.GetColor(this);

	public string ToolTip => Item.GetToolTip(this);

	public override string ToString()
	{
		return this.Item.Name + ":" + this.Count;
	}

	public bool Equals(ItemStack other)
	{
		if (other != null && this.Item.Equals(other.Item))
		{
			if (this.Count.Equals(other.count))
			{
				// The data must match as StackIsAlike requires: both without, or both equal.
				return this.StackIsAlike(other);
			}
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj != null)
		{
			ItemStack itemStack;
			if ((itemStack = (obj as ItemStack)) != null)
			{
				return this.Equals(itemStack);
			}
		}
		return false;
	}

	/// <summary>
	/// The hash uses item and count only, which stays consistent with Equals because equal stacks
	/// share both.
	/// </summary>
	public override int GetHashCode()
	{
		return this.Item.GetHashCode() ^ this.Count.GetHashCode();
	}
}
