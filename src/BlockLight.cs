/*
 * A configurable light source whose lighting is carried by a block entity rather than by the
 * block's own light behavior. Data-file properties set its color (by string, integer or color
 * temperature), its maximum luminance and its beam shape. SetupClientBlockEntity copies these into
 * a LocalLightBlock on each BlockEntityLight. Placement, load and pre-removal events go to an
 * EntityContainer after the base handling. For block-light purposes it reports the pass-through
 * behavior and counts as light-passive.
 */
using UnityEngine;

public class BlockLight : BlockSimple, IBlockEntityProvider
{
	public const string LIGHT = "light";

	public const string COLOR = "color";

	public const string ICOLOR = "icolor";

	public const string K = "k";

	public const string LUM = "lum";

	public const string BEAMTYPE = "beamtype";

	public const string BEAMANGLE = "beamangle";

	public const string BEAMSPREAD = "beamspread";

	public const string NORMAL = "normal";

	public const string SPOTLIGHT = "spotlight";

	public const string FIRELIGHT = "firelight";

	public static ClassData<Block> ClassData
	{
		get
		{
			return new ClassData<Block>(LIGHT, (string name, NBTCompound data) => SetBlockProperties(new BlockLight(name), data));
		}
	}

	protected override NBTReader CreatePropertyReader()
	{
		// "color", "icolor" and "k" all write the same color field, so if more than one is
		// present, the last one applied wins.
		return base.CreatePropertyReader()
			.Add<string>(COLOR, v => color = ColorHelper.Conv(v))
			.Add<int>(ICOLOR, v => color = ColorHelper.Conv(v))
			.Add<short>(K, v => color = LightColor.TempK(v))
			.Add<float>(LUM, v => maxLum = v)
			.Add<string>(BEAMTYPE, v => beamType = v)
			.Add<float>(BEAMANGLE, v => beamAngle = v)
			.Add<float>(BEAMSPREAD, v => beamSpread = v);
	}

	/// <summary>
	/// The defaults (red, luminance 8, normal beam, spread 180) apply when the data omits these
	/// entries.
	/// </summary>
	protected Color color = Color.red;

	protected float maxLum = 8f;

	protected string beamType = NORMAL;

	/// <summary>
	/// beamAngle defaults to 0 when "beamangle" is absent.
	/// </summary>
	protected float beamAngle;

	protected float beamSpread = 180f;

	private EntityContainer EntityContainer;

	public BlockLight(string name)
		: base(name)
	{
		FullBlock = false;
		// The container is created once per block object, and each call hands it the position
		// concerned.
		EntityContainer = new EntityContainer(this);
	}
	public override void OnPlaced(World world, Chunk chunk, BlockPos blockPos, BlockState blockState, SetMode modeflags)
	{
		base.OnPlaced(world, chunk, blockPos, blockState, modeflags);
		EntityContainer.OnPlaced(world, chunk, blockPos, blockState, modeflags);
	}

	public override void OnLoaded(World world, Chunk chunk, BlockPos blockPos, BlockState blockState)
	{
		base.OnLoaded(world, chunk, blockPos, blockState);
		EntityContainer.OnLoaded(world, chunk, blockPos, blockState);
	}

	public override void OnPreRemove(World world, Chunk chunk, BlockPos blockPos, BlockState oldState, BlockState newState)
	{
		base.OnPreRemove(world, chunk, blockPos, oldState, newState);
		EntityContainer.OnPreRemove(world, chunk, blockPos, oldState, newState);
	}

	public virtual BlockEntity CreateBlockEntity(World world, BlockPos blockPos)
	{
		// Builds the entity type registered under "light"; BlockOreLight builds the same type.
		return (BlockEntity)Entities.Build(world, LIGHT, blockPos);
	}

	public virtual void SetupClientBlockEntity(World world, BlockEntity blockEntity)
	{
		if (blockEntity is BlockEntityLight be)
        {
			// Entities of any other type are left without a light.
			be.Light = SetupLight(world, blockEntity.BlockPos);
        }
	}

	public virtual LocalLightBlock SetupLight(World world, BlockPos blockPos)
    {
		return new LocalLightBlock(this, blockPos)
		{
			Color = color,
			MaxLum = maxLum,			
			Effect = MakeLightEffect(world, blockPos, beamType)
		};
    }

	public ILightEffect MakeLightEffect(World world, BlockPos blockPos, string type)
    {
		// string.Equals is an exact, case-sensitive comparison. Any other value, including
		// "normal", falls through to LightEffectNormal.
		if ( string.Equals(type, SPOTLIGHT))
        {
			// Beam angle and spread are copied as floats, so later changes to the block's fields
			// do not reach an existing effect.
			return new LightEffectSpotlight
			{
				BeamAngle = beamAngle,
				BeamSpread = beamSpread
			};
		} else if (string.Equals(type, FIRELIGHT))
        {
			return new LightEffectFireFlicker();
		}
		return new LightEffectNormal();
	}

	public override BlockLightBehavior GetLightBehaviour(BlockState blockState)
    {
		return passLightBehaviour;
    }

	public override bool GetLightPassivity(BlockState blockState) {
		// Light-passive here, unlike BlockOreLight, which returns false.
		return true;
	}
}
