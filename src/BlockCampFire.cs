/*
 * Block created from class data under the campfire key. It inherits everything from BlockTorch
 * except drops, and breaking it drops nothing.
 */
using System.Collections.Generic;

public class BlockCampFire : BlockTorch {

	public const string CAMPFIRE = "campfire";

	public static ClassData<Block> ClassData =>
		new ClassData<Block>(CAMPFIRE, (name, data) => SetBlockProperties(new BlockCampFire(name), data));

	public BlockCampFire(string name) : base(name) { }

	public override List<ItemStack> GetDrops(World world, BlockPos blockPos, BlockState blockState) {
		return new List<ItemStack>();
	}
}
