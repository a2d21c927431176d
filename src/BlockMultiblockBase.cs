/// <summary>
/// Abstract base for blocks spanning a Width × Height grid. Each position stores its index in a
/// "part" metadata property, numbered row by row from part 0 at the root, which is the lowest X and
/// Y. When part 0 is placed, BuildStructure writes every other part at positive X/Y offsets, taking
/// each state from the subclass's GetMultiBlockState. When any part is removed, OnPostRemove
/// recovers the root from the part index and clears every other grid position still holding this
/// block. Subclasses implement GetMultiBlockState and can add properties by extending Properties.
/// </summary>
public abstract class BlockMultiblockBase : Block
{
	public const string PART = "part";

	public int Width { get; protected set; } = 1;
	public int Height { get; protected set; } = 1;

	protected BlockMultiblockBase(string name)
		: base(name)
	{
	}

	public override int GetPart(World world, BlockPos blockPos, BlockState blockState)
	{
		return Props.Part((uint)blockState.Metadata);
	}

	public override BlockPos GetRootBlockPos(BlockPos blockPos, int part)
	{
		// Example: Width 3 and part 5 give an offset of 5 % 3 = 2 in X and 5 / 3 = 1 in Y back to
		// the root.
		return new BlockPos(blockPos.X - part % Width, blockPos.Y - part / Width, blockPos.Layer);
	}

	public override void OnPlaced(World world, Chunk chunk, BlockPos blockPos, BlockState blockState, SetMode modeflags)
	{
		base.OnPlaced(world, chunk, blockPos, blockState, modeflags);
		BuildStructure(world, chunk, blockPos, blockState);
	}

	public override void OnLoaded(World world, Chunk chunk, BlockPos blockPos, BlockState blockState)
	{
		// Loading runs only the base placement handling with no mode flags; the structure is not
		// rebuilt.
		base.OnPlaced(world, chunk, blockPos, blockState, 0);
	}

	public void BuildStructure(World world, Chunk chunk, BlockPos blockPos, BlockState blockState, SetMode modeflags = 0)
	{
		base.OnPlaced(world, chunk, blockPos, blockState, modeflags);
		int part = Props.Part((uint)blockState.Metadata);
		// Only the root fills in the grid; any other part skips the loop.
		if (part == 0)
		{
			for (int i = 0; i < Height; i++)
			{
				for (int j = 0; j < Width; j++)
				{
					// Example: Width 2 and Height 2 give row i = 1, column j = 0, which is part 2
					// at offset (0, 1).
					int partIndex = i * Width + j;
					if (partIndex > 0)
					{
						BlockState partState = GetMultiBlockState(blockState, partIndex);
						BlockPos partPos = blockPos + new BlockPos(j, i, 0);
						world.SetBlockState(partPos, partState, modeflags);
					}
				}
			}
		}
	}

	public override void OnPostRemove(World world, Chunk chunk, BlockPos blockPos, BlockState oldState, BlockState newState)
	{
		int part = Props.Part((uint)oldState.Metadata);
		BlockPos rootBlockPos = GetRootBlockPos(blockPos, part);
		for (int i = 0; i < Height; i++)
		{
			for (int j = 0; j < Width; j++)
			{
				// The position being removed is skipped; only the other parts are cleared.
				if (part != i * Width + j)
				{
					BlockPos partPos = rootBlockPos + new BlockPos(j, i, 0);
					// A grid position now holding a different block is left untouched.
					if (world.GetBlockState(partPos).Block == this)
					{
						world.SetBlockToAir(partPos, SetMode.NoRemoveNotify);
					}
				}
			}
		}
		base.OnPostRemove(world, chunk, blockPos, oldState, newState);
	}

	public override BlockProperties CreateProperties()
	{
		return new Properties(this);
	}

	public new Properties Props => (Properties)BlockProperties;

	public class Properties : BlockProperties
	{
		protected readonly BlockProperty partProp;

		public Properties(BlockMultiblockBase block) : base(block)
		{
			// Example: a 2 × 3 structure gives a part range of 0..5.
			partProp = PropertySet.Add(PART, 0, block.Height * block.Width - 1);
		}

		public int Part(uint raw)
		{
			return partProp.Get(raw);
		}
		public void Part(ref uint raw, int value)
		{
			partProp.Set(ref raw, value);
		}
	}

	public abstract BlockState GetMultiBlockState(BlockState blockState, int part);

}
