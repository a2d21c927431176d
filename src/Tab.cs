/*
 * Named tab with an icon name and a click action that does nothing until one is assigned.
 */
using System;

public class Tab
{
    public string Name { get; }
    public Action Action { get; set; } = () => { };
    public string IconName { get; }

    public Tab(string name, string iconName)
    {
        Name = name;
        IconName = iconName;
    }
}
