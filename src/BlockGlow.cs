/*
 * An invisible light-emitting block whose brightness lives in a 0–15 "level" property of its
 * metadata. A sixteen-entry table of light behaviors, each holding the glow color scaled by
 * level/15, is built in the constructor and rebuilt whenever GlowColor is set. The "color"
 * property reader sets GlowColor this way. GetLightBehaviour looks up the table by the state's
 * metadata. The block draws no quads, stays out of every creative tab, and always places as the
 * same state.
 */
using UnityEngine;

public class BlockGlow : Block
{
	public const string GLOW = "glow";

	public const string COLOR = "color";

	public const string LEVEL = "level";

	/// <summary>
	/// Entry i holds GlowColor scaled by i/15, so index 0 is dark and index 15 is full color.
	/// </summary>
	public BlockLightBehavior[] lightBehaviorGlow;

	public static ClassData<Block> ClassData
	{
		get
		{
			return new ClassData<Block>(GLOW, (string name, NBTCompound data) => SetBlockProperties(new BlockGlow(name), data));
		}
	}

	protected override NBTReader CreatePropertyReader()
	{
		return base.CreatePropertyReader()
			.Add<int>(COLOR, v => GlowColor = ColorHelper.Conv(v));
	}

	private Color24 glowColor = Color.white;

	public Color24 GlowColor {
		get => glowColor;
		protected set {
			glowColor = value;
			// Without this rebuild, existing behaviors would keep emitting the previous color.
			lightBehaviorGlow = BuildBehaviors();
		}
	}

	public BlockGlow(string name)
		: base(name)
	{
		FullBlock = false;
		// Built here from the white default, so the table exists even when no "color" entry is
		// read.
		lightBehaviorGlow = BuildBehaviors();
	}

	private BlockLightBehavior[] BuildBehaviors()
	{
		var behaviors = new BlockLightBehavior[16];
		for (int i = 0; i < 16; i++)
		{
			// Example: i = 8 gives GlowColor * 0.533, and i = 15 gives the color unscaled.
			behaviors[i] = new BlockLightBehavior(true, GlowColor * (i / 15f), true);
		}
		return behaviors;
	}

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack)
	{
		return false;
	}

	public override BlockProperties CreateProperties()
	{
		return new Properties(this);
	}

	public new Properties Props => (Properties)BlockProperties;

    public class Properties : BlockProperties
    {
        private readonly BlockProperty levelProp;

		public Properties(Block block) : base(block) {
			// The 0..15 range matches the sixteen entries in lightBehaviorGlow.
			levelProp = PropertySet.Add(LEVEL, 0, 15);
		}

        public int Level(uint raw) {
            return levelProp.Get(raw);
        }
        public void Level(ref uint raw, int value) {
            levelProp.Set(ref raw, value);
        }
    }

	public override uint GetExtMetadata(World world, BlockPos blockPos, BlockState blockState)
	{
		// No neighbour-derived bits are added; the extended metadata is the stored metadata
		// unchanged.
		return blockState.Metadata;
	}

	public override BlockState GetBlockStateForPlacement(
		World world,
		EntityPlayer player,
		ItemStack stack,
		BlockPos blockPos,
		Vector2 hit,
		ActionMode mode)
	{
		// Placement ignores the player and hit position and always picks entry 15 of blockStates.
		return blockStates[15];
	}

    public override void GetQuads(World world, BlockPos blockPos, BlockState blockState, QuadCollector collector)
    {
        // do nothing
    }

    public override BlockLightBehavior GetLightBehaviour(BlockState blockState)
    {
		// Metadata is used directly as the table index, so it must stay within 0..15.
		return lightBehaviorGlow[blockState.Metadata];
    }
}
