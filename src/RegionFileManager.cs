/*
 * Keeps open region files in a cache keyed by path and sends each chunk load, save or saved-check
 * to the file that covers the chunk. Each region covers 32×32 chunks: the file name uses the chunk
 * coordinates shifted right by 5, and the chunk position is cut down to its local 0 to 31
 * coordinates before reaching the region. Once 256 regions are open, all of them are closed and
 * the cache is emptied before another is opened.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class RegionFileManager {

	private static Dictionary<string, RegionFile> regionFileMap = new Dictionary<string, RegionFile>();

	public static string GetRegionFileName( ChunkPos chunkPos ) {
		// An arithmetic shift rounds negative values down, so chunk (-1, 40) maps to r.-1.1.rgn.
		return "r." + (chunkPos.X >> 5) + "." + (chunkPos.Y >> 5) + ".rgn";
	}

	public static RegionFile GetRegion(string worldDir, ChunkPos chunkPos, bool createIfNotFound) {
		string regionFolderPath = Path.Combine(worldDir, "region");
		string regionPath = Path.Combine(regionFolderPath, GetRegionFileName(chunkPos));

		// Already opened.
		if (regionFileMap.TryGetValue(regionPath, out RegionFile regionFile)) {
			return regionFile;
		}

		// if there is no Folder.
		if( !Directory.Exists(regionFolderPath) ) {
			// Loading and saving pass true, so even a read can create the folder and an empty
			// region file; IsChunkSaved passes false and creates nothing.
			if (createIfNotFound) {
				// Make Dir and Make New File.
				Directory.CreateDirectory(regionFolderPath);
			}
			else {
				return null;
			}
		}

		// if there is no FIle.
		if( createIfNotFound || File.Exists(regionPath) ) {
			// Every cached region is closed at once, so RegionFile references that callers still
			// hold point to closed files.
			if( regionFileMap.Count >= 256 ) {
				ClearRegionFileReferences();
			}

			RegionFile newRegionFile = new RegionFile(regionPath);  // If Not Exit, Make new.
			regionFileMap[regionPath] = newRegionFile;
			return newRegionFile;
		}

		return null;
	}

	public static void ClearRegionFileReferences() {
		// Each close is wrapped on its own, so an IOException from one file still lets the other
		// files close.
		foreach (RegionFile regionFile in regionFileMap.Values) {
			try {
				// if there is RegionFile, Close.
				if (regionFile != null) {
					regionFile.Close();
				}
			}
			catch (IOException e) {
				Debug.LogWarning(e.Message);
			}
		}

		regionFileMap.Clear();
	}

	public static NBTCompound GetChunkData( string worldDir, ChunkPos chunkPos ) {
		return GetRegion(worldDir, chunkPos, true).GetChunkData(RegionFile.GetCroppedChunkPos(chunkPos));
	}

	public static void SaveChunkData( string worldDir, ChunkPos chunkPos, NBTCompound chunkData ) {
		GetRegion(worldDir, chunkPos, true).Write(RegionFile.GetCroppedChunkPos(chunkPos), NBTHelper.Write(chunkData, NBTCompressionType.gzip, "chunk"));
	}

	public static bool IsChunkSaved( string worldDir, ChunkPos chunkPos ) {
		RegionFile region = GetRegion(worldDir, chunkPos, false);
		return (region != null && region.IsChunkSaved(RegionFile.GetCroppedChunkPos(chunkPos)));
	}

}
