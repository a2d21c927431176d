using System;

/// <summary>
/// Flags combine with |; each value must stay a distinct power of two.
/// </summary>
[Flags]
public enum SetMode : ushort
{
	Immediate = 0x1,
	NoRemoveNotify = 0x2,
	NotifyNeighbors = 0x4,
	Force = 0x8,
	SendMultiplayer = 0x10,
	FromServer = 0x20
}
