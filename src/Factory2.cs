using System;
using System.Collections.Generic;

/// <summary>
/// Builds a B of a named type from data A; a type with no registered builder gets the fallback.
/// </summary>
public class Factory2<A, B>
{
    private readonly Func<string, B> fallback;
    private readonly Dictionary<string, Func<string, A, B>> builders = new Dictionary<string, Func<string, A, B>>();

    public Factory2(Func<string, B> fallback)
    {
        this.fallback = fallback;
    }

    public void Register(string type, Func<string, A, B> builder)
    {
        builders[type] = builder;
    }

    public B Build(string type, string name, A data)
    {
        return builders.TryGetValue(type, out Func<string, A, B> builder) ? builder(name, data) : fallback(name);
    }
}
