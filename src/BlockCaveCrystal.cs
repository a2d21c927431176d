/*
 * A multiblock that gives off light. Colour and brightness come from its property data, and it
 * keeps a light block entity alive through the placed, loaded and pre-remove hooks. It always
 * passes light, draws in the plant order and adds 8 to the inherited place cooldown.
 */
using UnityEngine;

public class BlockCaveCrystal : BlockMultiblock, IBlockEntityProvider {

	public const string CAVECRYSTAL = "cavecrystal";
	public const string COLOR = "color";
	public const string ICOLOR = "icolor";
	public const string K = "k";
	public const string LUM = "lum";

	public static ClassData<Block> ClassData =>
		new ClassData<Block>(CAVECRYSTAL, (name, data) => SetBlockProperties(new BlockCaveCrystal(name), data));

	protected override NBTReader CreatePropertyReader() {
		// The crystal's colour can be given as a colour string, an int, or a temperature in kelvin
		// through LightColor.TempK. All three write the same field. The lum key sets the light's
		// maximum brightness.
		return base.CreatePropertyReader()
			.Add<string>(COLOR, v => color = ColorHelper.Conv(v))
			.Add<int>(ICOLOR, v => color = ColorHelper.Conv(v))
			.Add<short>(K, v => color = LightColor.TempK(v))
			.Add<float>(LUM, v => maxLum = v);
	}

	protected readonly int CaveCrystalColorID = ColorIDRegistry.GetColorID("cavecrystal");

	/// <summary>
	/// These are the defaults when no colour or lum keys are present: red, with a maximum
	/// brightness of 8.
	/// </summary>
	protected Color color = Color.red;
	protected float maxLum = 8f;

	private EntityContainer EntityContainer;
	
	public BlockCaveCrystal(string name) : base(name) {
		FullBlock = false;
		// The container handles the block entity lifecycle. Each hook below calls the base class
		// first and then forwards the same arguments to the container.
		EntityContainer = new EntityContainer(this);
	}

	public override void OnPlaced(World world, Chunk chunk, BlockPos blockPos, BlockState blockState, SetMode modeflags) {
		base.OnPlaced(world, chunk, blockPos, blockState, modeflags);
		EntityContainer.OnPlaced(world, chunk, blockPos, blockState, modeflags);
	}

	public override void OnLoaded(World world, Chunk chunk, BlockPos blockPos, BlockState blockState) {
		base.OnLoaded(world, chunk, blockPos, blockState);
		EntityContainer.OnLoaded(world, chunk, blockPos, blockState);
	}

	public override void OnPreRemove(World world, Chunk chunk, BlockPos blockPos, BlockState oldState, BlockState newState) {
		base.OnPreRemove(world, chunk, blockPos, oldState, newState);
		EntityContainer.OnPreRemove(world, chunk, blockPos, oldState, newState);
	}

	public virtual BlockEntity CreateBlockEntity(World world, BlockPos blockPos) {
		// Builds the light entity registered as "light" at this position. SetupClientBlockEntity
		// later gives it its light source.
		return (BlockEntity)Entities.Build(world, "light", blockPos, false);
	}

	public void SetupClientBlockEntity(World world, BlockEntity blockEntity) {
		if (blockEntity is BlockEntityLight light) {
			// The light copies color and maxLum when it is created. Entities that are not
			// BlockEntityLight are left unchanged.
			light.Light = SetupLight(world, blockEntity.BlockPos);
		}
	}

	public virtual LocalLightBlock SetupLight(World world, BlockPos blockPos) {
		return new LocalLightBlock(this, blockPos) {Color = color, MaxLum = maxLum};
	}

	public override void GetColor(World world, BlockPos blockPos, ColorCollector collector, int renderLayer, uint blockProperties) {
		// The block's own rendering colour comes from the world's cave-crystal colour ID, not from
		// the configured light colour.
		world.GetColor(blockPos, CaveCrystalColorID, collector, ColorCollector.SetOp, 0);
	}

	public override BlockLightBehavior GetLightBehaviour(BlockState blockState) {
		return passLightBehaviour;
	}

	public override bool GetLightPassivity(BlockState blockState) {
		return true;
	}

	public override int PlaceCooldown => base.PlaceCooldown + 8;

	public override int GetDrawOrder(World world, BlockPos blockPos, int renderLayer, uint blockProperties) {
		return Block.SimpleDrawOrder(blockPos, renderLayer, SimpleDrawOrders.Plant);
	}
}
