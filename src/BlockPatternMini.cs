/// <summary>
/// A connected block drawn by the mini-pattern model, which receives the block's name and
/// connection properties. Its Properties subclass adds no properties of its own over
/// BlockConnected.Properties.
/// </summary>
public class BlockPatternMini : BlockConnected
{
	public const string MINI = "mini";

	protected BlockModelPatternMini edgesModel;

	public static ClassData<Block> ClassData
	{
		get
		{
			return new ClassData<Block>(MINI, (string name, NBTCompound data) => SetBlockProperties(new BlockPatternMini(name), data));
		}
	}

	public BlockPatternMini(string name)
		: base(name)
	{
	}

	public override BlockProperties CreateProperties()
	{
		return new Properties(this);
	}

	public new Properties Props => (Properties)BlockProperties;

	public new class Properties : BlockConnected.Properties
	{
		public Properties(Block block) : base(block)
		{
		}
	}

	public override BlockModel CreateModel()
	{
		return new BlockModelPatternMini(Name, Props);
	}
}
