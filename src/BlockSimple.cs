/*
 * Plain block registered with the factory under "simple"; its only addition to Block is a
 * BlockModelSimple model.
 */
using UnityEngine;
public class BlockSimple : Block {
    public const string SIMPLE = "simple";

    public static ClassData<Block> ClassData => new ClassData<Block>(SIMPLE, (name, data) => Block.SetBlockProperties(new BlockSimple(name), data));

    public BlockSimple(string name) : base(name) {
    }

    public override BlockModel CreateModel() => new BlockModelSimple(Name);
}
