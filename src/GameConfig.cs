/// <summary>
/// Static startup settings: network mode, server address and port, disk loading, and menu or intro
/// flags.
/// </summary>
public static class GameConfig
{
    public static bool dontLoadFromDisk;
    public static bool ConnectMultiplayer = false;
    public static string IPAddress;
    public static int Port;
    public static bool IsServer;
    public static bool LoadedFromMenu;
    public static bool IntroAnimationPlayed;
}
