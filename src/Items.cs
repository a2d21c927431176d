/*
 * Builds the item registry at startup. Air and the EMPTY stack come first, then a factory maps
 * type names to the builders from each item class's ClassData. After that, items are read from NBT
 * text assets and one item is added per non-air block before the registry is resolved. Init runs
 * these steps in order because the factory and items depend on the registry, and Shutdown drops
 * the factory and closes the registry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Items
{
    public static ItemBlock AIR;
    public static ItemStack EMPTY;

    public static Factory2<NBTCompound, Item> Factory
    {
        get;
        private set;
    }

    public static void Init()
    {
        SetupRegistry();
        SetupFactory();
        SetupItems();
        SetupModels();
    }

    public static void Shutdown()
    {
        Factory = null;
        Item.Registry.Close();
    }

    private static void SetupRegistry()
    {
        AIR = new ItemBlock(Blocks.AIRBLOCK);
        EMPTY = new ItemStack(AIR);
        Item.InitRegistry(AIR);
    }

    private static void SetupFactory()
    {
        // Type names with no registered builder fall back to the registry's dummy builder.
        Factory = new Factory2<NBTCompound, Item>(Item.Registry.DummyFunc);
        new Auto<Item>().GetClassDatas<ClassData<Item>>().ForEach(data => {
            // Each ClassData is registered under its name, e.g. "pickaxe" maps to the pickaxe
            // builder.
            Factory.Register(data.Name, data.Builder);
        });
    }

    private static void SetupItems()
    {
        foreach (TextAsset text in Resources.LoadAll<TextAsset>("Items"))
        {
            NBTCompound nbtCompound = NBTHelper.Read(new DataInput(text.bytes));
            // Only assets whose root is named itemdata are read; inside, each compound entry
            // becomes one item named by its key and built by its type field.
            if (nbtCompound.Rootname.Equals("itemdata"))
            {
                foreach (KeyValuePair<string, NBTElement> pair in nbtCompound)
                {
                    if (pair.Value is NBTCompound dataCompound)
                    {
                        Item item = Factory.Build(dataCompound.String("type"), pair.Key, dataCompound);
                        Item.Registry.Register(item);
                    }
                }
            }
        }

        foreach (Block block in Block.Registry)
        {
            // Air is skipped because its item was already created and registered in SetupRegistry.
            if (block != Blocks.AIRBLOCK)
            {
                Item.Registry.Register(block.CreateItemBlock());
            }
        }

        // Resolve runs only after all data items and block items have been registered.
        Item.Registry.Resolve();
    }

    private static void SetupModels()
    {
        foreach (Item item in Item.Registry)
        {
        }
    }
}
