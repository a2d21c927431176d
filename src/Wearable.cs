/*
 * Builds a wearable from an NBT list of compound entries. Each entry becomes one doll layer from
 * its asset path, with optional color-ramp names, a part mask and a wear type. Lists that are not
 * compound give a wearable with no layers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Wearable : IWearable
{
    protected List<IDollLayer> dollLayers = new List<IDollLayer>();

    public Wearable(NBTList nbtList)
    {
        var dolly = this.DollLayers;
        if (nbtList.ListType == NBTType.Compound)
        {
            foreach (NBTCompound completeDollEntry in nbtList)
            {
                //check for colorramp
                var layer = new DollLayerSimple(completeDollEntry.String("asset"));
                if(completeDollEntry.TryGetValue("colors", out NBTList nbtColorRampList)) {
                    if (nbtColorRampList.ListType == NBTType.String)
                    {
                        foreach (NBTString nbtCompound in nbtColorRampList)
                        {
                            layer.AddColorRampName(nbtCompound.Value);
                        }
                    }                
                }
                if(completeDollEntry.TryGetValue("mask", out NBTShort nbtPartMask)) {
                    // The short is narrowed to a byte, so only its low eight bits become part
                    // flags.
                    layer.DollPartFlags = ((byte)nbtPartMask.Value);
                }
                if (completeDollEntry.TryGetValue("weartype", out NBTByte nbtType))
                {
                    // Out-of-range wear types are clamped into the enum's range. When several
                    // entries carry a weartype, the last one wins.
                    WearType = (WearableType)Mathf.Clamp((int)nbtType.Value, 0, MaxWearableType - 1);
                }
                dolly.Add(layer);
            }
        }
    }

    public List<IDollLayer> DollLayers => dollLayers;

    public static int MaxWearableType = Enum.GetValues(typeof(WearableType)).Length;

    public WearableType WearType { get; private set; }
}
