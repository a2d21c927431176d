using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// Finds, by reflection, the static TData property that each subclass of T in T's assembly declares
/// itself (as Entities.SetupEntities finds [Register]), so an inherited one is not counted twice.
/// </summary>
public class Auto<T>
{
    public List<TData> GetClassDatas<TData>()
    {
        return typeof(T).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(T)))
            .SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
            .Where(p => p.PropertyType == typeof(TData))
            .Select(p => (TData)p.GetValue(null))
            .ToList();
    }
}
