/// <summary>
/// Static version constants; VERSION joins year, month and minor number with dots, then adds a
/// hyphen and the description.
/// </summary>
public static class Version
{
    public static readonly string VER_CODENAME = "Apone";
    public static readonly int VER_YEAR = 2020;
    public static readonly int VER_MONTH = 1;
    public static readonly int VER_MINOR = 0;
    public static readonly string VER_DESC = "prealpha";
    public static readonly string VERSION = VER_YEAR + "." + VER_MONTH + "." + VER_MINOR + "-" + VER_DESC;
}
