using System;

/// <summary>
/// Stone of one of several types, kept in the metadata. Each type joins only its own kind (and
/// ores set in it) and is coloured by the colour id named after it.
/// </summary>
public class BlockStone : BlockConnectedGreebles
{
    public const string STONE = "stone";
    public const string STONETYPE = "stonetype";

    public enum StoneType
    {
        Granite,
        Limestone,
        Sandstone
    }

    public static ClassData<Block> ClassData => new(STONE, (name, data) => SetBlockProperties(new BlockStone(name), data));

    private readonly int[] stoneColorIDs = Array.ConvertAll((StoneType[])Enum.GetValues(typeof(StoneType)), t => ColorIDRegistry.GetColorID(t.ToString().ToLower()));

    public BlockStone(string name) : base(name)
    {
    }

    public override BlockProperties CreateProperties() => new Properties(this);
    public Properties Props => (Properties)BlockProperties;

    public BlockState GetBlockStateForStoneType(StoneType stoneType)
    {
        uint raw = DefaultMetadata;
        Props.StoneType(ref raw, stoneType);
        return GetBlockState(raw);
    }

    public override BlockState GetConnectionBase(BlockState blockState) => GetBlockStateForStoneType(Props.StoneType(blockState.Metadata));

    public override BlockModel CreateModel() => new BlockModelPatternBig(Name, Props);

    public override void GetColor(World world, BlockPos blockPos, ColorCollector collector, int renderLayer, uint blockProperties)
    {
        GetColor(world, blockPos, collector, renderLayer, blockProperties, 0);
    }

    /// <summary>
    /// Writes the stone colour into the given ramp, so an ore can keep its own colour in ramp 0.
    /// </summary>
    public void GetColor(World world, BlockPos blockPos, ColorCollector collector, int renderLayer, uint blockProperties, int rampIndex)
    {
        world.GetColor(blockPos, stoneColorIDs[(int)Props.StoneType(blockProperties)], collector, ColorCollector.SetOp, rampIndex);
    }

    public class Properties : BlockConnectedGreebles.Properties
    {
        private readonly BlockProperty stoneTypeProp;

        public Properties(Block block) : base(block)
        {
            stoneTypeProp = PropertySet.Add(STONETYPE, 0, Enum.GetValues(typeof(StoneType)).Length - 1);
        }

        public StoneType StoneType(uint raw) => (StoneType)stoneTypeProp.Get(raw);
        public void StoneType(ref uint raw, StoneType value) => stoneTypeProp.Set(ref raw, (int)value);
    }
}
