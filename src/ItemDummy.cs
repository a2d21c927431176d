/*
 * Item subclass that adds nothing to the base Item and is built from a name only.
 */
using UnityEngine;

public class ItemDummy : Item {
	public ItemDummy(string name) : base(name) { }
}
