using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BlocksTests : HostTest
{
	[Fact]
	public void PlacedBlockReadsBackAndIsMeshed()
	{
		Start("MainScene", 1);
		// Blocks.Init built each block of the data with the class its "type" names.
		Assert.IsType<BlockSlope>(Block.Registry["slope_dirt"]);
		Assert.IsType<BlockCampFire>(Block.Registry["campfire"]);

		World world = Game.Instance.World;
		BlockPos pos = new BlockPos(3, 400, BlockLayer.FG);
		world.SetBlockState(pos, Blocks.GRASS);
		Assert.Same(Blocks.GRASS, world.GetBlockState(pos));

		// In the open sky: four dirt quarters in mesh 4, the grass in mesh 5, and a box collider.
		Transform group = ChunkMesher.Mesh(world.GetChunkFromBlockPos(pos)).ChunkMeshGroup.transform;
		Assert.Equal(16, group.Find("Chunkmesh_FG4-0").GetComponent<MeshFilter>().mesh.vertices.Length);
		Assert.Equal(4, group.Find("Chunkmesh_FG5-0").GetComponent<MeshFilter>().mesh.vertices.Length);
		Assert.Equal(new Vector2(1, 1), group.Find("Chunkcoll(0, 25)").GetComponent<BoxCollider2D>().size);
	}

	[Fact]
	public void BlockStatesAreRefusedOutsideBlockSetup()
	{
		Assert.Throws<Exception>(() => new BlockState(new BlockSimple("rock"), 0));
	}
}
