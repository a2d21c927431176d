/*
 * Defines a coloured glass block with sixteen colours. A static table holds one ColorAttr per
 * ColorType, indexed by the enum value, and both item NBT and block metadata store that index.
 * Placement and pick-block convert between the item's integer NBT entry and metadata. Rendering
 * and light use the table entry for the stored colour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BlockGlass : BlockSimple
{
    public const string GLASS = "glass";
    public const string COLOR = "color";

    public static ClassData<Block> ClassData => new(GLASS, (name, data) =>
    {
        return SetBlockProperties(new BlockGlass(name), data);
    });

    public BlockGlass(string name) : base(name)
    {
    }

    private static readonly ColorAttr[] colorAttributes;
    /// <summary>
    /// The table is built in enum declaration order. Because ColorType uses default values, entry i
    /// is the colour whose value is i.
    /// </summary>
    static BlockGlass()
    {
        ColorType[] colorTypes = (ColorType[])Enum.GetValues(typeof(ColorType));
        int l = colorTypes.Length;
        colorAttributes = new ColorAttr[l];
        for (int i = 0; i < l; ++i)
        {
            colorAttributes[i] = new ColorAttr(colorTypes[i]);
        }
    }

    /// <summary>
    /// Out-of-range NBT values are clamped, so -1 reads as Black and 99 reads as White.
    /// </summary>
    protected ColorAttr GetColorAttr(NBTCompound nbt) => colorAttributes[Mathf.Clamp(nbt.Int(COLOR), 0, colorAttributes.Length - 1)];
    protected ColorAttr GetColorAttr(ItemStack itemStack)
    {
        if (!itemStack.HasNBTData())
        {
            // Stacks without NBT read as the first colour, Black.
            return colorAttributes[0];
        }
        return GetColorAttr(itemStack.NBTData);
    }

    protected Color GetColor(ItemStack itemStack) => GetColorAttr(itemStack).Color;
    public string GetColorName(ItemStack itemStack) => GetColorAttr(itemStack).ColorType.ToString();

    public override Color GetItemColor(ItemStack itemStack) => GetColor(itemStack);
    public override string GetToolTip(ItemStack itemStack) => GetColorName(itemStack) + " Glass";

    /// <summary>
    /// Adds one stack per colour, each tagged with its index, for creative listings.
    /// </summary>
    public override void GetSubBlocks(List<ItemStack> list)
    {
        var itemBlock = GetItemBlock();
        foreach (var colorAttr in colorAttributes)
        {
            ItemStack itemStack = new(itemBlock, 1);
            itemStack.NBTData.Int(COLOR, colorAttr.Index);
            list.Add(itemStack);
        }
    }
    public override bool IsInTab(CreativeTab tab, ItemStack itemStack) => tab == CreativeTabs.Furniture;

    public override BlockProperties CreateProperties() => new Properties(this);
    public Properties Props => (Properties)BlockProperties;

    public BlockState GetBlockStateForColorType(ColorType colorType) => GetBlockState((byte)colorType);

    public override ItemStack GetPickBlock(World world, BlockPos blockPos, BlockState blockState)
    {
        ItemStack itemStack = new((Item)GetItemBlock(), 1);
        var colorAttr = Props.ColorAttr(blockState.Metadata);
        itemStack.NBTData.Int(COLOR, colorAttr.Index);
        return itemStack;
    }

    public override BlockState GetBlockStateForPlacement(World world, EntityPlayer player, ItemStack stack, BlockPos blockPos, Vector2 hit, ActionMode mode)
    {
        if (!stack.HasNBTData())
        {
            // Stacks without NBT place the default state. Otherwise the NBT integer is cast to
            // ColorType and used as metadata.
            return defaultState;
        }
        return GetBlockStateForColorType((ColorType)stack.NBTData.Int(COLOR));
    }

    public override void GetColor(World world, BlockPos blockPos, ColorCollector collector, int renderLayer, uint blockProperties)
    {
        base.GetColor(world, blockPos, collector, renderLayer, blockProperties);
        // Multiplies the base colour by the colour provider for this glass colour.
        world.ColorProvider.GetColor(blockPos, Props.ColorAttr(blockProperties).ColorID, collector, ColorCollector.MulOp);
    }

    public override BlockLightBehavior GetLightBehaviour(BlockState blockState) => colorAttributes[blockState.Metadata].LightBehaviour;

    public enum ColorType
    {
        Black, DarkBlue, DarkGreen, DarkAqua, DarkRed, DarkPurple, DarkYellow, Grey,
        DarkGrey, Blue, Green, Aqua, Red, Purple, Yellow, White,
    }

    public class ColorAttr
    {
        public ColorType ColorType { get; }
        public int ColorID { get; }
        public Color Color { get; }
        public byte Index => (byte)ColorType;
        public IColorProvider ColorProvider { get; }
        public BlockLightBehavior LightBehaviour { get; }

        public ColorAttr(ColorType colorType)
        {
            ColorType = colorType;
            // The colour ID is looked up by the lowercase enum name; for example, DarkBlue becomes
            // darkblue.
            ColorID = ColorIDRegistry.GetColorID(ColorType.ToString().ToLower());
            // If the default layer has no static provider for this ID, a black static provider is
            // used instead, so the cast below always succeeds.
            ColorProvider = ColorLayerDefault.Instance.GetColorProvider(ColorID) as ColorProviderStatic ?? new ColorProviderStatic(Color.black);
            Color = ((ColorProviderStatic)ColorProvider).GetColor();
            LightBehaviour = new(true, (Color24)Color, false);
        }
    }

    public class Properties : BlockProperties
    {
        protected readonly BlockProperty colorProp;

        public Properties(Block block) : base(block)
        {
            // The range runs from 0 to 15, one value per ColorType name.
            colorProp = PropertySet.Add(COLOR, 0, Enum.GetNames(typeof(ColorType)).Length - 1);
        }

        public ColorType ColorType(uint raw) => (ColorType)colorProp.Get(raw);
        public void ColorType(ref uint raw, ColorType value) => colorProp.Set(ref raw, (byte)value);

        public ColorAttr ColorAttr(uint raw) => BlockGlass.colorAttributes[(int)ColorType(raw)];
    }
}
