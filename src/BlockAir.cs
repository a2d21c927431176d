/*
 * Block for empty space. It has no shape, appears in no creative tab, has no break sound and gives
 * fully transparent particle colours.
 */
using UnityEngine;

public class BlockAir : Block {

	public BlockAir(string name) : base(name) {
		FullBlock = false;
	}
	
	public override BlockShape GetBlockShape(World world, BlockPos pos, BlockState blockState) {
		return BlockShapes.Empty;
	}

	public override bool IsInTab(CreativeTab tab, ItemStack itemStack) {
		return false;
	}
	
	public override Sound GetBlockBreakSound(World world, EntityPlayer player, BlockPos blockPos, BlockState state) {
		return null;
	}

	public override void ParticleColor(World world, BlockPos blockPos, BlockState blockState, Color[] colors) {
		// Both particle colours are set to Color.clear, so any particles spawned for air are
		// invisible.
		colors[0] = colors[1] = Color.clear;
	}
}
