/*
 * Stores a layer's asset name, its colour ramp names in the order they were added, and a byte of
 * part flags that starts with every bit set.
 */
using System.Collections.Generic;

public class DollLayerSimple : IDollLayer
{
    public string AssetName { get; }
    public List<string> ColorRampNames { get; } = new List<string>();
    public byte DollPartFlags { get; set; } = 255;

    public DollLayerSimple(string name)
    {
        AssetName = name;
    }

    public void AddColorRampName(string colorName)
    {
        ColorRampNames.Add(colorName);
    }

    public bool UsesPart(PaperDoll.DollPart dollPart)
    {
        // Bit n of DollPartFlags stands for the part whose byte value is n; for example, part
        // value 2 tests mask 4.
        return (DollPartFlags & (1 << (byte)dollPart)) != 0;
    }
}
