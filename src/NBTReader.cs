/*
 * Builds a list of named, typed readers through chained Add calls after Init, then Run walks that
 * list in insertion order against one compound. Each reader looks up its name and, if the element
 * is present, uses a static map keyed by its type argument to convert the element and pass it to
 * the stored callback. Missing names and types with no map entry are skipped silently. An element
 * of the wrong NBT kind yields 0, "" or a null array instead of an error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;

public class NBTReader
{
    /// <summary>
    /// Holds one entry per Add call. Duplicate names are kept, and each one fires.
    /// </summary>
    private readonly List<NBTReader.ReaderBase> Readers = new List<NBTReader.ReaderBase>();

    /// <summary>
    /// Each entry casts the ReaderBase back to Reader&lt;T&gt; to reach its typed Writer. The
    /// static constructor fills the map once.
    /// </summary>
    private static readonly Dictionary<Type, Action<NBTElement, NBTReader.ReaderBase>> ReaderMap;

    private NBTReader()
    {
    }

    /// <summary>
    /// Returns a new instance on every read, so each chain starts with no readers.
    /// </summary>
    [UsedImplicitly]
    public static NBTReader Init
    {
        get
        {
            return new NBTReader();
        }
    }

    /// <summary>
    /// Returns the same instance so that calls can be chained. The callback runs later, during Run,
    /// not here.
    /// </summary>
    [UsedImplicitly]
    public NBTReader Add<T>(string name, Action<T> writer)
    {
        this.Readers.Add(new NBTReader.Reader<T>(name, writer));
        return this;
    }

    [UsedImplicitly]
    public void Run(NBTCompound compound)
    {
        this.Readers.ForEach((Action<NBTReader.ReaderBase>) (r => r.Process(compound)));
    }

    private abstract class ReaderBase
    {
        public abstract void Process(NBTCompound compound);
    }

    private class Reader<T> : NBTReader.ReaderBase
    {
        public string Name { get; }
        public Action<T> Writer { get; }

        public Reader(string name, Action<T> writer)
        {
            this.Name = name;
            this.Writer = writer;
        }

        public override void Process(NBTCompound compound)
        {
            NBTElement nbtElement;
            Action<NBTElement, NBTReader.ReaderBase> action;
            // Both lookups must succeed. For example, Add<bool> has no map entry, so its callback
            // never fires even when the name is present.
            if (!compound.TryGetValue<NBTElement>(this.Name, out nbtElement) || !NBTReader.ReaderMap.TryGetValue(typeof (T), out action))
                return;
            // Passes itself so that the map entry can downcast back to this Reader<T>.
            action(nbtElement, (NBTReader.ReaderBase) this);
        }
    }

    static NBTReader()
    {
        Dictionary<Type, Action<NBTElement, NBTReader.ReaderBase>> dictionary1 = new Dictionary<Type, Action<NBTElement, ReaderBase>>();
        // A present element that is not an NBTNumber gives 0L instead of throwing.
        dictionary1[typeof (long)] = (element, reader) => (reader as NBTReader.Reader<long>)?.Writer((element as NBTNumber)?.Long ?? 0L);
        dictionary1[typeof (int)] = (element, reader) => (reader as NBTReader.Reader<int>)?.Writer((element as NBTNumber)?.Int ?? 0);
        dictionary1[typeof (short)] = (element, reader) =>
        {
            var reader1 = reader as NBTReader.Reader<short>;
            if (reader1 == null)
                return;
            var action = reader1.Writer;
            var nbtNumber = element as NBTNumber;
            var num = nbtNumber == null ? (short) 0 : nbtNumber.Short;
            action(num);
        };
        dictionary1[typeof (byte)] = (element, reader) =>
        {
            var reader1 = reader as NBTReader.Reader<byte>;
            if (reader1 == null)
                return;
            var action = reader1.Writer;
            var nbtNumber = element as NBTNumber;
            var num = nbtNumber == null ? (byte) 0 : nbtNumber.Byte;
            action(num);
        };
        dictionary1[typeof (float)] = (element, reader) => (reader as NBTReader.Reader<float>)?.Writer((element as NBTNumber)?.Float ?? 0.0f);
        dictionary1[typeof (double)] = (element, reader) => (reader as NBTReader.Reader<double>)?.Writer((element as NBTNumber)?.Double ?? 0.0);
        dictionary1[typeof (string)] = (element, reader) => (reader as NBTReader.Reader<string>)?.Writer((element as NBTString)?.Value ?? "");
        // The array entries pass null when the element is missing its expected array type, unlike
        // the numeric entries, which pass 0.
        dictionary1[typeof (long[])] = (element, reader) => (reader as NBTReader.Reader<long[]>)?.Writer((element as NBTLongArray)?.Value);
        dictionary1[typeof (int[])] = (element, reader) => (reader as NBTReader.Reader<int[]>)?.Writer((element as NBTIntArray)?.Value);
        dictionary1[typeof (byte[])] = (element, reader) => (reader as NBTReader.Reader<byte[]>)?.Writer((element as NBTByteArray)?.Value);
        NBTReader.ReaderMap = dictionary1;
    }
}
