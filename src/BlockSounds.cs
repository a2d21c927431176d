using System;

/// <summary>
/// The block sound tables. A block's "sound" name is a BlockSound (any case; "" or an unknown name
/// is Default), and each table plays the SoundNames entry of its prefix and that name, e.g. "stone"
/// steps on FOOTSTEPSTONE and Default on FOOTSTEP.
/// </summary>
public static class BlockSounds
{
	public static Sound Get(string prefix, string name)
	{
		Enum.TryParse(name, true, out BlockSound blockSound);
		string suffix = blockSound == BlockSound.Default ? "" : blockSound.ToString().ToUpperInvariant();
		return Sound.GetByName((string)typeof(SoundNames).GetField(prefix + suffix).GetValue(null));
	}
}

public static class BlockStepSounds
{
	public static Sound GetBlockSound(string name) => BlockSounds.Get("FOOTSTEP", name);
}

public static class BlockHitSounds
{
	public static Sound GetBlockSound(string name) => BlockSounds.Get("HIT", name);
}

public static class BlockBreakSounds
{
	public static Sound GetBlockSound(string name) => BlockSounds.Get("BREAK", name);
}
