/*
 * Lays out a block's named properties inside one 32-bit metadata value. Real properties are packed
 * upward from bit 0 within 8 bits, and extended ones upward from bit 8 within the remaining 24.
 * Each Add places the new property right after those of its kind already added, so the order of
 * Add calls fixes the layout. Validate and IsValid check a raw value against this layout, and
 * PropertySetter builds a value field by field.
 */
using System;
using System.Collections.Generic;

public class BlockPropertySet
{
    public const int PROPERTYDATASIZE = 32; // Bits
    public const int MAXREALBITS = 8;
    public const int MAXEXTBITS = PROPERTYDATASIZE - MAXREALBITS;
    public const int EXTENDEDOFFSET = 8;

    public Block Block { get; }
    public int BitsUsed => RealBitsUsed + ExtBitsUsed;
    public int RealBitsUsed { get; private set; } = 0;
    public int ExtBitsUsed { get; private set; } = 0;

	Dictionary<string, BlockProperty> properties = new Dictionary<string, BlockProperty>();

	public BlockPropertySet(Block block) {
        Block = block;
    }

    public BlockProperty Add(string name, bool real, int low, int high) {
        // The shift is the running bit count for that kind. The limit checks below run before
        // anything is recorded, so a rejected property leaves the set unchanged.
        var prop = new BlockProperty(name, real, real ? RealBitsUsed : ExtBitsUsed + EXTENDEDOFFSET, low, high);
        if (real && RealBitsUsed + prop.Bits > MAXREALBITS)
        {
            throw new Exception("Attempt to create a property set with more than " + MAXREALBITS + " real metadata bits");
        }
        if (!real && ExtBitsUsed + prop.Bits > MAXEXTBITS)
        {
            throw new Exception("Attempt to create a property set with more than " + MAXEXTBITS + " extended metadata bits");
        }
        // Dictionary.Add throws on a repeated name, before the bit counters change.
        properties.Add(name, prop);
        if (prop.Real)
        {
            RealBitsUsed += prop.Bits;
        }
        else
        {
            ExtBitsUsed += prop.Bits;
        }
        return prop;
    }

    public BlockProperty Add(string name, int low, int high) => Add(name, true, low, high);

    public BlockProperty AddExt(string name, int low, int high) => Add(name, false, low, high);

	public BlockProperty Add(string name, int bits = 1) => Add(name, true, 0, BlockProperty.HighestValueForNumBits(bits));

    public BlockProperty AddExt(string name, int bits = 1) => Add(name, false, 0, BlockProperty.HighestValueForNumBits(bits));

	public BlockProperty Get(string name) {
		BlockProperty prop;
		if (!properties.TryGetValue(name, out prop))
			return null;
		return prop;
	}

	public bool HasProperty(string name) => properties.ContainsKey(name);

    public bool TryGetProperty(string name, out BlockProperty blockProperty) => properties.TryGetValue(name, out blockProperty);

    /// <summary>
    /// The copy shares the same BlockProperty objects and carries over both counters, so properties
    /// added to it go after the inherited bits.
    /// </summary>
    public BlockPropertySet Extend(Block block) {
        var result = new BlockPropertySet(block);
        foreach (var kv in properties)
        {
            result.properties.Add(kv.Key, kv.Value);
        }
        result.RealBitsUsed = RealBitsUsed;
        result.ExtBitsUsed = ExtBitsUsed;
        return result;
    }

    public uint Validate(uint extMetadata, bool onlyReal = false) {
        // Rebuilds the value from zero, keeping only bits that belong to a property and clamping
        // each field; with onlyReal, extended fields are dropped. For a set with one 1-bit real
        // property at bit 0, 6 becomes 0, so IsValid(6) is false.
        uint clamped = 0;

        foreach (var kv in properties)
        {
            var property = kv.Value;
            if (property.Real || !onlyReal)
            {
                property.Set(ref clamped, property.Get(extMetadata));
            }
        }

        return clamped;
    }

    public List<BlockProperty> List => new List<BlockProperty>(properties.Values);

	public bool IsValid(uint extMetadata, bool onlyReal = false)  => Validate(extMetadata, onlyReal) == extMetadata;

    public PropertySetter Start => new PropertySetter(this, Block); 

    public class PropertySetter {
        /// <summary>
        /// Starts from 0, not from the block's default metadata, so any field left unset decodes to
        /// its low bound.
        /// </summary>
        uint raw = 0;

        BlockPropertySet PropertySet { get; }
        Block Block { get; }

        public PropertySetter(BlockPropertySet propertySet, Block block) {
            PropertySet = propertySet;
            Block = block;
        }

        public uint End => raw;
        public BlockState EndState => (Block != null) ? Block.GetBlockState(raw) : throw new Exception("Can't produce blockState without a block reference!");

        public PropertySetter Set(string name, int data) {
            BlockProperty prop;
            if (PropertySet.TryGetProperty(name, out prop))
            {
                prop.Set(ref raw, data);
                return this;
            }
            // A name that is not in the set throws instead of being ignored.
            throw new Exception("Could not set property data.  Property name \"" + name + "\" not found!");
        }

        public PropertySetter Set(string name, bool data) => Set(name, data ? 1 : 0);

    }
}
