/// <summary>
/// Lowercase string keys for named colors such as sky, fog, dirt and grass. As const fields their
/// values are compiled into each caller, so changing one needs callers rebuilt.
/// </summary>
public static class ColorNames
{
    public const string BGFADE = "bgfade";
    public const string BGHUE = "bghue";
    public const string BGHUEFADE = "bghuefade";
    public const string DIRT = "dirt";
    public const string ICE = "ice";
    public const string GRASS = "grass";
    public const string SAND = "sand";
    public const string CAVECRYSTAL = "cavecrystal";
    public const string SKY = "sky";
    public const string FOG = "fog";
    public const string PARALLAX = "parallax";
}
