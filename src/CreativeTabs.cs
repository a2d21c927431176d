/*
 * Registry of creative tabs keyed by name. Init creates the six built-in tabs, stores each in Tabs
 * and in its own static field, then copies the dictionary's values into the TabList array.
 */
using System.Collections.Generic;

public static class CreativeTabs
{
    public static Dictionary<string, CreativeTab> Tabs = new Dictionary<string, CreativeTab>();

    public static CreativeTab[] TabList { get; private set; }

    public static CreativeTab Terrain;
    public static CreativeTab Furniture;
    public static CreativeTab Tools;
    public static CreativeTab Food;
    public static CreativeTab SpawnEggs;
    public static CreativeTab DebugTools;

    public static void AddTab(CreativeTab tab)
    {
        // A tab with an existing name replaces the earlier entry.
        Tabs[tab.Name] = tab;
    }

    public static void Init()
    {
        RegisterTabs();
        CreateArray();
    }

    private static void RegisterTabs()
    {
        Terrain = new CreativeTab("terrain");
        Furniture = new CreativeTab("furniture");
        Tools = new CreativeTab("tools");
        Food = new CreativeTab("food");
        SpawnEggs = new CreativeTab("spawneggs");
        DebugTools = new CreativeTab("debug");

        AddTab(Terrain);
        AddTab(Furniture);
        AddTab(Tools);
        AddTab(Food);
        AddTab(SpawnEggs);
        AddTab(DebugTools);
    }

    private static void CreateArray()
    {
        // TabList is a snapshot taken during Init, so tabs added later through AddTab appear only
        // in Tabs.
        TabList = new CreativeTab[Tabs.Count];
        Tabs.Values.CopyTo(TabList, 0);
    }

    public static CreativeTab Find(string key)
    {
        CreativeTab result;

        // Unknown names give null.
        if (!Tabs.TryGetValue(key, out result))
            return null;

        return result;
    }
}
