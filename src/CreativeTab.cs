/// <summary>
/// Named category; its Name is the key CreativeTabs files it under.
/// </summary>
public class CreativeTab
{
    public readonly string Name;

    public CreativeTab(string name)
    {
        Name = name;
    }
}
