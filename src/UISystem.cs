/// <summary>
/// Game-wide UI setup, run once per Game before the blocks and items are read, since their data
/// looks up creative tabs by name.
/// </summary>
public static class UISystem
{
    public static void Init ()
    {
        CreativeTabs.Init ();
    }
}
