/*
 * Makes a ramp block whose collision triangle depends on a "dir" value read from its block data.
 */
using UnityEngine;

public class BlockRamp : BlockSimple {
    public const string DIR = "dir";

    public const string RAMP = "ramp";

    public static ClassData<Block> ClassData => new ClassData<Block>(RAMP, (name, data) => Block.SetBlockProperties(new BlockRamp(name), data));

    protected override NBTReader CreatePropertyReader() {
        // Only the sign is kept. Unity's Mathf.Sign returns 1 for zero, so 0 or any positive dir
        // gives 1, and a negative one gives -1.
        return base.CreatePropertyReader().Add(DIR, (int v) => Dir = (int) Mathf.Sign(v));
    }

    protected int Dir { get; private set; }

    protected readonly BlockShape rampShapeRight = new BlockShapePolygon(new Vector2[] { new Vector2(0, 0), new Vector2(1, 1), new Vector2(1, 0) });
    protected readonly BlockShape rampShapeLeft = new BlockShapePolygon(new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 0) });

    public BlockRamp(string name) : base(name) {
    }

    public override BlockShape GetBlockShape(World world, BlockPos pos, BlockState blockState) {
        // Any Dir other than 1 gives the left ramp, including the default 0 when no dir is read.
        return (Dir==1) ? rampShapeRight : rampShapeLeft;
    }

}
