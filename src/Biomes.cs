/*
 * Fills the biome registry when constructed. It registers the air biome, builds a factory from the
 * ClassData found by Auto, and then loads every TextAsset under Resources/Biomes. Each file is
 * parsed as NBT, and every compound entry becomes a biome. The registry must exist first because
 * the factory takes Registry.DummyFunc as its fallback.
 */
using UnityEngine;

public class Biomes
{
    private const string ROOT_TAG = "biomedata";
    private const string TYPE = "type";
    private const string RESOURCE_PATH = "Biomes";

    public Factory2<NBTCompound, Biome> Factory { get; private set; }

    public Biome AIR_BIOME;

    public Biomes()
    {
        SetupRegistry();
        SetupFactory();
        SetupBiomes();
        foreach (Biome biome in Biome.Registry.GetAll())
        {
        }
    }

    private void SetupRegistry()
    {
        AIR_BIOME = new BiomeAir("air");
        Biome.InitRegistry(AIR_BIOME);
    }
    private void SetupFactory()
    {
        Factory = new Factory2<NBTCompound, Biome>(Biome.Registry.DummyFunc);
        new Auto<Biome>().GetClassDatas<ClassData<Biome>>().ForEach(data => Factory.Register(data.Name, data.Builder));
    }

    private void SetupBiomes()
    {
        TextAsset[] biomeFiles = Resources.LoadAll<TextAsset>(RESOURCE_PATH);
        foreach (TextAsset biomeFile in biomeFiles)
        {
            NBTCompound data = NBTHelper.Read(new DataInput(biomeFile.bytes));
            // Files whose NBT root isn't named "biomedata" are skipped without notice.
            if (data.Rootname.Equals(ROOT_TAG))
            {
                foreach (var pair in data)
                {
                    string name = pair.Key;
                    // Entries that aren't compounds are skipped; the key becomes the biome name,
                    // and the compound's "type" string picks the builder.
                    if (pair.Value is NBTCompound biomeData)
                    {
                        Biome biome = Factory.Build(biomeData.String(TYPE), name, biomeData);
                        Biome.Registry.Register(biome);
                    }
                }
            }
        }
        // Resolves the registry once, after every file has been registered.
        Biome.Registry.Resolve();
    }
}
