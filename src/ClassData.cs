using System;

/// <summary>
/// A class's type name in the data files and the builder that makes one of it from a name and its
/// data. Each class declares one as a static ClassData property, which Auto finds.
/// </summary>
public class ClassData<T>
{
    public string Name { get; }
    public Func<string, NBTCompound, T> Builder { get; }

    public ClassData(string name, Func<string, NBTCompound, T> builder)
    {
        Name = name;
        Builder = builder;
    }
}
