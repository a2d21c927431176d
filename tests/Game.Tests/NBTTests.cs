/*
 * Checks that every NBT tag type written by NBTHelper reads back equal under each compression
 * type. It also checks that registry entries added through LevelData's getters survive a save and
 * a fresh load.
 */
using System.IO;
using Xunit;

public class NBTTests
{
	[Theory]
	[InlineData(NBTCompressionType.zlib)]
	[InlineData(NBTCompressionType.gzip)]
	[InlineData(NBTCompressionType.none)]
	public void EveryTagTypeRoundTrips(NBTCompressionType type)
	{
		NBTCompound compound = new NBTCompound();
		// 200 is above 127, so reading it back as 200 shows the byte is not treated as signed.
		compound.Byte("b", 200);
		compound.Short("s", -300);
		compound.Int("i", 1 << 20);
		compound.Long("l", -(1L << 40));
		compound.Float("f", 1.5f);
		compound.Double("d", -2.25);
		compound.ByteArray("ba", new byte[] { 1, 255 });
		compound.String("str", "héllo");
		compound["list"] = new NBTList { new NBTFloat(3f), new NBTFloat(4f) };
		compound.Compound("sub").String("k", "v");
		compound["ia"] = new NBTIntArray(new[] { -1, 7 });
		compound.LongArray("la", new[] { long.MinValue, 5L });

		byte[] bytes = NBTHelper.Serialize(compound, type, "root");
		NBTCompound read = NBTHelper.Read(bytes);

		// The first byte of the serialized data holds the compression type.
		Assert.Equal((byte)type, bytes[0]);
		Assert.Equal("root", read.Rootname);
		// The whole tree is compared first; the typed getters below then check each value.
		Assert.Equal(compound, read);
		Assert.Equal(200, read.Byte("b"));
		Assert.Equal(-(1L << 40), read.Long("l"));
		Assert.Equal(-2.25, read.Double("d"));
		Assert.Equal("héllo", read.String("str"));
		Assert.Equal(4f, read.List("list", NBTType.Float).Float(1));
		Assert.Equal("v", read.Compound("sub").String("k"));
		Assert.Equal(new[] { -1, 7 }, ((NBTIntArray)read["ia"]).Value);
		Assert.Equal(new[] { long.MinValue, 5L }, read.LongArray("la"));
		// A key that is not present reports the End type.
		Assert.Equal(NBTType.End, read.GetTypeForKey("missing"));
	}

	[Fact]
	public void LevelDataSavesRegistryIdsAddedThroughGetters()
	{
		string dir = HostTest.NewDir();
		LevelData level = new LevelData(dir);
		NBTCompound entry = new NBTCompound();
		entry.String("K", "stone");
		entry.Short("V", 3);
		// The entry is added only through the list returned by the getters, so the reload proves
		// that list belongs to the saved level data.
		level.GetRegistryData("block").List("ids").Add(entry);
		level.Save();

		NBTList ids = new LevelData(dir).GetRegistryData("block").List("ids");

		Assert.Equal(NBTType.Compound, ids.ListType);
		Assert.Equal(entry, ids[0]);
	}
}
