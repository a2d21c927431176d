/*
 * Defines the behaviour shared by every registered block kind. SetBlockProperties first gives a
 * block its name as display name. It then runs a property reader that subclasses extend with their
 * own keys. SetupProperties must run before CreateBlockStates, because the state table is built
 * from BlockProperties.PropertySet. The virtual members are hooks for placement, use, removal,
 * drops, sounds, lighting and rendering. GetQuads combines the model with colour and draw order
 * for each render layer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Block : Registry<Block>.Registerable {
	
	/// <summary>
	/// This is the layer-mesh index passed to QueuedQuad.CalcDrawOrder by default. SimpleDrawOrder
	/// offsets it by the render layer.
	/// </summary>
	public const int COMMON_LAYER = 4;
	/// <summary>
	/// These are the keys looked up in a block's NBT property compound by CreatePropertyReader.
	/// </summary>
	public const string NAME = "name";
	public const string SOLID = "solid";
	public const string HARDNESS = "hardness";
	public const string OPAQUE = "opaque";
	public const string SOUND = "sound";
	public const string LAYER = "layer";
	public const string PARTICLECOLORS = "particlecolors";
	public const string PARTICLECOUNT = "particlecount";
	public const string TAB = "tab";

	public CreativeTab CreativeTab { get; protected set; }
	public string DisplayName { get; protected set; } = "";
	/// <summary>
	/// When false, the shape is Empty. While Opacity stays ByShape, a false value also lets light
	/// pass.
	/// </summary>
	protected bool FullBlock { private get; set; } = true;
	
	/// <summary>
	/// Null means the block may go in either layer. Otherwise CanBePlacedInBlockLayer only accepts
	/// the one layer stored here.
	/// </summary>
	private BlockLayer? permittedLayer = null;
	
	protected float Hardness { get; private set; } = 1.0f;
	
	protected BlockState[] blockStates;
	protected BlockState defaultState;
	
	protected Sound StepSound = BlockStepSounds.GetBlockSound("");
	protected Sound HitSound = BlockHitSounds.GetBlockSound("");
	protected Sound BreakSound = BlockBreakSounds.GetBlockSound("");

	protected IColorProvider whiteProvider = new ColorProviderStatic(Color.white);
	protected readonly int BGFadeColorID = ColorIDRegistry.GetColorID("bgfade");
	protected readonly int BGHueColorID = ColorIDRegistry.GetColorID("bghue");
	protected readonly int BGHueFadeColorID = ColorIDRegistry.GetColorID("bghuefade");
	
	public static Registry<Block> Registry => Registry<Block>.Reg;

	/// <summary>
	/// Registers the fallback block and a factory that builds a BlockDummy from a name. IsDummy
	/// recognises blocks made by that factory.
	/// </summary>
	public static void InitRegistry(Block defaultBlock) {
		Registry<Block>.InitReg(defaultBlock, name => new BlockDummy(name));
	}

	/// <summary>
	/// Each key maps to a setter. For solid and opaque, any nonzero int means true. For layer, a
	/// byte of 0 means FG and any other value means BG. Opacity remains ByShape only if the opaque
	/// key is absent. The particle keys create the particle override on first use.
	/// </summary>
	protected virtual NBTReader CreatePropertyReader() {
		return NBTReader.Init
			.Add<string>(NAME, v => DisplayName = v)
			.Add<int>(SOLID, v => FullBlock = v != 0)
			.Add<float>(HARDNESS, v => Hardness = v)
			.Add<int>(OPAQUE, v => Opacity = v != 0 ? OpacitySetting.Opaque : OpacitySetting.Transparent)
			.Add<string>(SOUND, SetAllSounds)
			.Add<byte>(LAYER, v => permittedLayer = v == 0 ? BlockLayer.FG : BlockLayer.BG)
			.Add<int[]>(PARTICLECOLORS, v => ParticleOverrideInstancer.Colors = ColorHelper.ColorArray(v))
			.Add<int>(PARTICLECOUNT, v => ParticleOverrideInstancer.Count = v)
			.Add<string>(TAB, v => CreativeTab = CreativeTabs.Find(v));
	}

	/// <summary>
	/// The display name is set before the reader runs, so a name entry in the data replaces it.
	/// </summary>
	protected static Block SetBlockProperties(Block block, NBTCompound data) {
		block.DisplayName = block.Name;
		block.CreatePropertyReader().Run(data);
		return block;
	}
	
	public Block(string name) {
		Name = name;
	}

	public bool IsDummy() => this is BlockDummy;

	public virtual void PostSetup() { }

	/// <summary>
	/// This compares the shape against BlockShapes.FullBox, so a subclass returning any other shape
	/// counts as not full.
	/// </summary>
	public bool IsFullBlock(World world, BlockPos pos, BlockState blockState) {
		return GetBlockShape(world, pos, blockState) == BlockShapes.FullBox;
	}
	
	public virtual BlockShape GetBlockShape(World world, BlockPos pos, BlockState blockState) {
		if (!FullBlock) {
			return BlockShapes.Empty;
		}

		return BlockShapes.FullBox;
	}

	public virtual bool CanBePlacedInBlockLayer(World world, BlockLayer layer) {
		return !permittedLayer.HasValue || layer == permittedLayer.Value;
	}

	public virtual int GetPart(World world, BlockPos blockPos, BlockState blockState) {
		return 0;
	}

	public virtual BlockPos GetRootBlockPos(BlockPos blockPos, int part) {
		return blockPos;
	}

	/// <summary>
	/// Finds which part of a possibly multi-part block the position holds, then maps that part to
	/// its root. In the base class, part 0 maps to the position itself.
	/// </summary>
	public BlockPos GetRootBlockPos(World world, BlockPos blockPos, BlockState blockState) {
		return GetRootBlockPos(blockPos, GetPart(world, blockPos, blockState));
	}

	public virtual float GetHardness(World world, BlockPos blockPos, BlockState state) {
		return Hardness;
	}

	public virtual bool IsLiquid() {
		return false;
	}
	
	public virtual string GetIcon(ItemStack itemStack) {
		return Name;
	}

	public virtual Color GetItemColor(ItemStack itemStack) {
		return Color.white;
	}
	
	public virtual string GetToolTip(ItemStack itemStack) {
		return DisplayName;
	}
	
	public virtual void GetSubBlocks(List<ItemStack> list) {
		list.Add(new ItemStack(GetItemBlock()));
	}
	
	public virtual bool IsInTab(CreativeTab tab, ItemStack itemStack) {
		// A block with no tab set is listed under Terrain.
		return tab == (CreativeTab ?? CreativeTabs.Terrain);
	}

	public byte DefaultMetadata { get; private set; }
	public BlockProperties BlockProperties { get; private set; }
	public BlockPropertySet PropertySet => BlockProperties.PropertySet;
	public virtual BlockProperties CreateProperties() {
		return new BlockProperties(this);
	}
	public virtual byte CreateDefaultMetadata() {
		return 0;
	}
	
	/// <summary>
	/// This must run before CreateBlockStates, which reads BlockProperties.PropertySet, and before
	/// DefaultMetadata is used.
	/// </summary>
	public void SetupProperties() {
		BlockProperties = CreateProperties();
		DefaultMetadata = CreateDefaultMetadata();
	}

	public virtual uint GetExtMetadata(World world, BlockPos blockPos, BlockState blockState) {
		return blockState.Metadata;
	}
	
	public static List<BlockState> CreateBlockStates(Block block) {
		// BlockHelper reports the default state and the full state array through the two
		// callbacks. These fill defaultState and blockStates, which GetBlockState reads.
		return BlockHelper.CreateBlockStates(block, block.BlockProperties.PropertySet, s => {block.defaultState = s;}, s => block.blockStates = s);
	}

	public virtual List<BlockState> CreateBlockStates() {
		return CreateBlockStates(this);
	}
	
	public virtual BlockState DefaultState => defaultState;
	public virtual BlockState GetBlockState(uint extMetadata) {
		// Only the low 8 bits select a state. For example, 0x0203 selects index 3. If the table
		// has not been built or the index is past its end, the default state is returned.
		if (blockStates == null || (extMetadata & 0xff) >= blockStates.Length) {
			return DefaultState;
		}

		return blockStates[extMetadata & 0xff];
	}

	public void OnBreak(World world, BlockPos blockPos, byte metadata) {
	}
	
	public virtual ItemStack GetPickBlock(World world, BlockPos blockPos, BlockState blockState) {
		return new ItemStack(GetItemBlock());
	}

	public ItemBlock GetItemBlock() {
		return ItemBlock.GetItemBlock(this);
	}

	public virtual ItemBlock CreateItemBlock() {
		return new ItemBlock(this);
	}
	
	public virtual List<ItemStack> GetDrops(World world, BlockPos blockPos, BlockState blockState) {
		var items = new List<ItemStack>();

		ItemStack drop = GetDroppedItem(world, blockPos, blockState);
		// A dropped item of AIR is treated as no drop, so the list is empty rather than holding an
		// air stack.
		if (drop.Item != Items.AIR) {
			items.Add(drop);
		}

		return items;
	}
	
	public virtual ItemStack GetDroppedItem(World world, BlockPos blockPos, BlockState blockState) {
		return new ItemStack(GetItemBlock());
	}
	
	public virtual bool OnUse(World world, BlockPos blockPos, BlockState blockState, Vector2 hit, EntityBase entity) {
		// By default, using a block only shows a notification with the block and hit point, and
		// reports the use as not handled.
		Game.Instance.Notification.Text = "Use: " + this + " @ [" + hit.x + "," + hit.y + "]";
		return false;
	}

	public virtual bool OnWrench(World world, BlockPos blockPos, BlockState blockState, Vector2 hit, EntityBase entity, ItemStack wrench) {
		return false;
	}

	public virtual void OnCollide(World world, BlockPos blockPos) {
		
	}

	public virtual void OnStep(World world, BlockPos blockPos) {

	}

	public virtual void OnDetect(World world, BlockPos blockPos) {
		
	}

	public virtual ItemUseSession OnUseAsItem(World world, EntityPlayer player, ItemStack stack, Vector2 aimPos, ActionMode mode) {
		return ItemUseSession.FAIL;
	}

	public virtual bool CanPlaceAt(World world, BlockPos blockPos) {
		return CanBePlacedInBlockLayer(world, blockPos.Layer);
	}

	public virtual int PlaceCooldown => 0;

	public virtual BlockState GetBlockStateForPlacement(World world, EntityPlayer player, ItemStack stack, BlockPos blockPos,
		Vector2 hit, ActionMode mode) {
		return DefaultState;
	}

	public virtual void OnPlaced(World world, Chunk chunk, BlockPos blockPos, BlockState blockState, SetMode modeflags) {
	}

	public virtual void OnLoaded(World world, Chunk chunk, BlockPos blockPos, BlockState blockState) {
		
	}

	public virtual void OnPreRemove(World world, Chunk chunk, BlockPos blockPos, BlockState oldState, BlockState newState) {

	}

	public virtual void OnPostRemove(World world, Chunk chunk, BlockPos blockPos, BlockState oldState, BlockState newState) {

	}

	public virtual void OnNeighborChanged(World world, BlockPos blockPos, BlockState state, Surround.Enum dir) {
		
	}

	public virtual Sound GetBlockStepSound(World world, EntityPlayer player, BlockPos blockPos, BlockState state) {
		return StepSound;
	}
	
	public virtual Sound GetBlockHitSound(World world, EntityPlayer player, BlockPos blockPos, BlockState state) {
		return HitSound;
	}
	
	public virtual Sound GetBlockBreakSound(World world, EntityPlayer player, BlockPos blockPos, BlockState state) {
		return BreakSound;
	}
	
	public void SetAllSounds(string name) {
		// One name selects the step, hit and break sounds, each from its own sound table.
		StepSound = BlockStepSounds.GetBlockSound(name);
		HitSound = BlockHitSounds.GetBlockSound(name);
		BreakSound = BlockBreakSounds.GetBlockSound(name);
	}

	public BlockModel Model { get; private set; }

	public virtual BlockModel CreateModel() {
		return null;
	}

	/// <summary>
	/// Must run after the block is set up. If CreateModel returns null, GetQuads emits nothing for
	/// this block.
	/// </summary>
	public void SetupModel() {
		Model = CreateModel();
		if (Model != null) {
			Model.LoadIcons();
		}
	}

	public virtual bool HasConnectedTexture() {
		return false;
	}

	public virtual BlockState GetConnectionBase(BlockState blockState) {
		return DefaultState;
	}

	public virtual bool CanConnectTo(BlockState thisState, BlockState otherState) {
		// With the base GetConnectionBase on both sides, this compares the two blocks'
		// DefaultState values.
		return thisState.Block.GetConnectionBase(thisState) == otherState.Block.GetConnectionBase(otherState);
	}

	public virtual bool HasGreebles() {
		return false;
	}
	
	protected static int CalcDrawOrder(BlockPos blockPos, int layerMesh, int renderLayer) {
		return QueuedQuad.CalcDrawOrder(blockPos, layerMesh, renderLayer);
	}

	public enum SimpleDrawOrders {
		Simple,
		Plant,
		Water
	}
	
	/// <summary>
	/// Simple uses layer mesh COMMON_LAYER + renderLayer, for example 5 for render layer 1. Water
	/// uses one less, 4. Plant always computes the order as if the block sat in BG at the same X
	/// and Y. It uses layer mesh 12 when the block is really in FG and COMMON_LAYER otherwise, so
	/// renderLayer is ignored. Any other value returns 0.
	/// </summary>
	public static int SimpleDrawOrder(BlockPos blockPos, int renderLayer, SimpleDrawOrders simpleDrawOrder) {
		switch (simpleDrawOrder) {
			case SimpleDrawOrders.Simple:
				return CalcDrawOrder(blockPos, COMMON_LAYER + renderLayer, 0);
			case SimpleDrawOrders.Plant:
				return CalcDrawOrder(new BlockPos(blockPos.X, blockPos.Y, BlockLayer.BG), blockPos.Layer == BlockLayer.FG ? 12 : COMMON_LAYER, 0);
			case SimpleDrawOrders.Water:
				return CalcDrawOrder(blockPos, COMMON_LAYER + renderLayer - 1, 0);
			default:
				return 0;
		}
	}

	public virtual int GetDrawOrder(World world, BlockPos blockPos, int renderLayer, uint blockProperties) {
		return CalcDrawOrder(blockPos, COMMON_LAYER, renderLayer);
	}

	public virtual void GetQuads(World world, BlockPos blockPos, BlockState blockState, QuadCollector collector) {
		BlockModel model = Model;
		if (model == null) {
			return;
		}
		
		uint meta = GetExtMetadata(world, blockPos, blockState);
		int layerCount = model.GetLayerCount(meta);
		uint hash = GetHashForBlockPos(blockPos);
		// For each render layer, colour is written into the collector and the draw order is
		// computed before the model adds that layer's quads. The same position hash is passed for
		// every layer.
		for (int renderLayer = 0; renderLayer < layerCount; ++renderLayer) {
			GetColor(world, blockPos, collector, renderLayer, meta);
			int drawOrder = GetDrawOrder(world, blockPos, renderLayer, meta);
			model.GetQuads(collector, drawOrder, meta, renderLayer, hash);
		}
	}

	public virtual uint GetHashForBlockPos(BlockPos blockPos) {
		// Hashes X and Y separately, scales each by its own multiplier and XORs them. An extra
		// constant is mixed in for BG, so FG and BG blocks at the same X and Y get different
		// hashes.
		return Hashing.Hash((uint)blockPos.X) * 1022697659u ^ Hashing.Hash((uint) blockPos.Y) * 233462791u ^ (blockPos.Layer == BlockLayer.BG ? 1191934399u : 0);
	}

	public virtual void GetColor(World world, BlockPos blockPos, QuadCollector collector, int renderLayer, uint blockProperties) {
		GetColor(world, blockPos, collector.ColorCollector, renderLayer, blockProperties);
	}

	public virtual void GetColor(World world, BlockPos blockPos, ColorCollector collector, int renderLayer, uint blockProperties) {
		GetFadeColor(world, blockPos, collector, ColorCollector.SetOp, 0);
	}
	
	/// <summary>
	/// BG blocks take the world's BG hue-fade colour. FG blocks get white unless the operation
	/// multiplies, since multiplying by white would leave the colour as it is.
	/// </summary>
	public void GetFadeColor(World world, BlockPos blockPos, ColorCollector collector, ColorOperation operation, int rampIndex) {
		if (blockPos.Layer == BlockLayer.BG) {
			world.GetColor(blockPos, BGHueFadeColorID, collector, operation, rampIndex);
		} else if (operation != ColorCollector.MulOp) {
			ColorHelper.white.GetColor(world, blockPos, 0, collector, operation, rampIndex);
		}
	}

	public static Color ColorLerp(Color a, Color b, float t) {
		// Equal colours are returned directly. Otherwise each channel is interpolated with
		// Mathf.Lerp, which clamps t to 0..1.
		if (a.Equals(b)) {
			return a;
		}
	
		return new Color(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));
	}

	/// <summary>
	/// Creates the override the first time it is needed. Reading particle keys is enough to create
	/// it, and after that it replaces the default particle count and colours.
	/// </summary>
	protected BlockParticleOverride ParticleOverrideInstancer => particleOverride ?? (particleOverride = new BlockParticleOverride());
	public BlockParticleOverride particleOverride;

	public virtual int GetParticleCount(World world, BlockPos blockPos, BlockState blockState, float energy) {
		return particleOverride?.GetParticleCount(world, blockPos, blockState, energy) ?? 0;
	}

	public virtual void ParticleColor(World world, BlockPos blockPos, BlockState blockState, Color[] colors) {
		if (particleOverride != null) {
			particleOverride.ParticleColor(world, blockPos, blockState, colors);
		} else {
			// Without an override, the block's own colour is evaluated into a small collector. Two
			// of its entries become the particle colours, with alpha forced to 1. The colors array
			// must hold at least two elements.
			ColorCollector collector = new ColorCollector(1, 4, 1);
			GetColor(world, blockPos, collector, 0, blockState.Metadata);
			colors[0] = collector.colors[0, 0, 0];
			colors[1] = collector.colors[0, 3, 0];
			colors[0].a = 1f;
			colors[1].a = 1f;
		}
	}

	public OpacitySetting Opacity { get; private set; }

	protected static BlockLightBehavior blockLightBehaviour = new BlockLightBehavior(false, Color24.black);
	protected static BlockLightBehavior passLightBehaviour = new BlockLightBehavior(true, Color24.white);

	public enum OpacitySetting {
		ByShape,
		Opaque,
		Transparent
	}

	public virtual BlockLightBehavior GetLightBehaviour(BlockState blockState) {
		// An explicit Opaque or Transparent setting wins. With ByShape, only a full block stops
		// light.
		switch (Opacity) {
			case OpacitySetting.Opaque:
				return blockLightBehaviour;
			case OpacitySetting.Transparent:
				return passLightBehaviour;
			default:
				if (!FullBlock) {
					return passLightBehaviour;
				}

				return blockLightBehaviour;
		}
	}

	public virtual bool GetLightPassivity(BlockState blockState) {
		return GetLightBehaviour(blockState).PassesLight;
	}

	public override string ToString() {
		return Name;
	}

	public override bool Equals(object obj) {
		// Equality is by reference, and the hash comes from the registry ID.
		return obj != null && (this == obj);
	}

	public override int GetHashCode() {
		return ID.GetHashCode();
	}
}
