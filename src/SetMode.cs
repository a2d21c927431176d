/*
 * Bit flags combined with |; for example Immediate | NotifyNeighbors is 0x5, and None is 0.
 */
using System;

[Flags]
public enum SetMode : ushort
{
	None = 0x0,
	Immediate = 0x1,
	NoRemoveNotify = 0x2,
	NotifyNeighbors = 0x4,
	Force = 0x8,
	SendMultiplayer = 0x10,
	FromServer = 0x20,
	Default = 0x40,
	Safe = 0x80,
	Flood = 0x100
}
