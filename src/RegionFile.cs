using System;
using System.Collections;
using System.IO;
using UnityEngine;


/// <summary>
/// Region of 32x32 chunks in one file. Each offset entry packs the start sector in the upper bits
/// and the sector count in the low 8 bits, so a chunk spans at most 255 sectors.
/// </summary>
public class RegionFile {

	public const int intSize = 4;
	public const int chunksWide = 32;
	public const int chunksHigh = 32;
	public const int chunksSize = chunksWide * chunksHigh;
	/// <summary>
	/// A sector is 1024 bytes, the same number as the chunk count, so the offset table and the
	/// timestamp table each take 4 sectors.
	/// </summary>
	public const int sectorSize = chunksWide * chunksHigh;  // Size in Byte.

	private const int csatSize = sectorSize * 4;   // Offset table size in bytes.
	private const int timeStampArraySize = sectorSize * 4;

	private readonly int[] offsets = new int[chunksSize];
	private readonly uint[] timestamps = new uint[chunksSize];
	private readonly string fileName;
	private FileStream dataFile;
	private System.Collections.BitArray vacancies;

	public RegionFile( string fileNameIn ) {
		fileName = fileNameIn;

		try {
			// Make FIle
			dataFile = File.Open(fileNameIn, FileMode.OpenOrCreate);

			// Header holds the offset table and the timestamp table.
			if( dataFile.Length < csatSize ) {
				// A new or short file gets two zeroed tables, offsets then timestamps, so every
				// chunk starts unsaved.
				byte[] chunks = new byte[csatSize];
				dataFile.Write(chunks, 0, csatSize);
				dataFile.Write(chunks, 0, csatSize);
			}

			// Pad file to sector size.
			const int mask = sectorSize - 1;
			// Rounds the length up to the next multiple of 1024, for example 8200 bytes gets 1016
			// more to reach 9216. This needs sectorSize to be a power of two.
			int x = sectorSize - (int)(dataFile.Length & mask) & mask;
			byte[] part = new byte[x];
			dataFile.Write(part, 0, x);

			// One bit per sector, true means free.
			int size = (int) dataFile.Length / sectorSize;
			// The file is whole sectors here, so this gives one bit per sector.
			vacancies = new BitArray(size, true);   // New BS size with true default value.
			// Marks the 8 header sectors as used so chunk data never lands on the tables.
			for( int i = 0; i < Mathf.Max(1 , (csatSize * 2) / sectorSize); i++ )  // Header sectors.
			{
				vacancies.Set(i, false);
			}

			// Find Chunks
			dataFile.Position = 0;   // For preporation
			// The read position is now at 0, so this loop reads the 1024 offset entries and the
			// timestamp loop that follows reads on from byte 4096.
			for( int k = 0; k < chunksSize; k++ ) {
				int offsetByteStart = ReadInt(dataFile);
				offsets[k] = offsetByteStart;
				int offsetIndexStart = offsetByteStart >> 8;   // sector index
				int countChunk = offsetByteStart & 0xFF;   // sector count
				
				// if SaveCheck. Validate Save State - Is it saved chunk?
				if( (offsetByteStart != 0) && ((offsetIndexStart + countChunk) <= vacancies.Length) ) {
					for( int m = 0; m < countChunk; m++ ) {
						vacancies.Set(offsetIndexStart + m, false);
					}
				}
			}

			// Find Chunks Timestamps
			for( int n = 0; n < 1024; n++ ) {

				timestamps[n] = (uint)ReadInt(dataFile);
			}
		}

		catch (IOException e) {
			Debug.LogWarning(e.Message);
		}

	}

	/// <summary>
	/// Local chunk coordinate inside its region, 0 to 31. The mask also wraps negative coordinates,
	/// for example -1 becomes 31.
	/// </summary>
	public static ChunkPos GetCroppedChunkPos( ChunkPos chunkPos ) {
		return new ChunkPos(chunkPos.X & 31, chunkPos.Y & 31);
	}

	private static int GetChunkIndex( ChunkPos chunkPos ) {
		return (chunkPos.X + (chunkPos.Y * 32));
	}

	private static bool OutOfBounds( ChunkPos chunkPos ) {
		return OutOfBounds(chunkPos.X, chunkPos.Y);
	}

	private static bool OutOfBounds( int x, int y ) {
		return (x < 0 || x >= chunksWide || y < 0 || y >= chunksHigh);
	}


	private static int ReadInt( FileStream fileStream ) {
		return FileHelper.ReadInt(fileStream);
	}

	private static void WriteInt( FileStream fileStream, int value ) {
		FileHelper.Write(fileStream, value);
	}

	private int GetChunkLocation( ChunkPos chunkPos ) {
		return offsets[chunkPos.X + (chunkPos.Y * 32)];
	}

	public NBTCompound GetChunkData( ChunkPos chunkPos ) {
		return NBTHelper.Read(GetChunkDataInput(chunkPos));
	}

	/// <summary>
	/// Returns null for out-of-range positions, unsaved chunks, sizes that do not fit the reserved
	/// sectors, and IO errors.
	/// </summary>
	public DataInput GetChunkDataInput( ChunkPos chunkPos ) {
		if( !OutOfBounds(chunkPos) ) {
			try {
				int offsetByteStart = GetChunkLocation(chunkPos);
				int offsetIndexStart = offsetByteStart >> 8;   // sector index
				int countChunk = offsetByteStart & 0xFF;   // sector count

				if( (offsetIndexStart != 0) && ((offsetIndexStart + countChunk) <= vacancies.Length) ) {
					// it has already byte checked.
					dataFile.Position = offsetIndexStart * sectorSize;   // Loading part, start with position that has 4 byte data size.

					// Each chunk's data starts with a 4-byte length prefix.
					int dataSize = ReadInt(dataFile);
					if( dataSize > 0 && dataSize <= (countChunk * sectorSize) ) {
						byte[] blockData = new byte[dataSize];
						dataFile.Read(blockData, 0, dataSize);
						return new DataInput(blockData);   // buffered stream.
					}
				}
			}
			catch (IOException ex) {
				string crushLogMessage = ex.StackTrace;
			}
		}
		return null;
	}

	public void Write( ChunkPos chunkPos, DataOutput dataOutput ) {
		byte[] output = dataOutput.Write();
		Write(chunkPos, output, output.Length);
	}

	protected void Write( ChunkPos chunkPos, byte[] data, int length ) {
		try {
			int offsetByteStartOrigin = GetChunkLocation(chunkPos);   // ChunkLoc! to ByteStart.
			int offsetIndexStart = offsetByteStartOrigin >> 8;   // sector index
			int countChunk = offsetByteStartOrigin & 0xFF;   // sector count

			// Adds 4 bytes for the length prefix. For example 3000 bytes gives 3004 / 1024 + 1 = 3
			// sectors.
			int countChunkNeed = ((length + 4) / sectorSize) + 1;   // +4 means Header(Data Size, 4 Byte).
			// Stops here because the count has to fit in the 8-bit field of the offset entry.
			if( countChunkNeed >= 256 ) {
				return;
			}

			// Rewrites in place only when the chunk needs exactly as many sectors as it already
			// holds.
			if( (offsetIndexStart != 0) && (countChunk == countChunkNeed) ) {
				WriteChunk(offsetIndexStart, data, length);
			}
			else {
				// Frees the old sectors first so the search below can reuse them.
				for( int i = 0; i < countChunk; i++ ) {
					vacancies.Set((offsetIndexStart + i), true);
				}

				// Find Available FIle space. If there is, make Bit Seg.
				int vacanciesSegStart = -1;
				for( int i = 0; i < vacancies.Count; i++ ) {
					if( vacancies.Get(i) ) {
						vacanciesSegStart = i;
						break;
					}
				}
				int vacanciesSegCount = 0;
				if( vacanciesSegStart != -1 ) {
					// First-fit search for a run of countChunkNeed free sectors. When no such run
					// exists the count ends below the need.
					for( int i = vacanciesSegStart; i < vacancies.Count; i++ ) {
						if( (vacanciesSegCount == 0) && vacancies.Get(i) ) {  // remake start.
							vacanciesSegStart = i;
							vacanciesSegCount = 1;
						}
						else if( vacancies.Get(i) ) {
							vacanciesSegCount++;
						}
						else {
							vacanciesSegCount = 0;
						}

						if( vacanciesSegCount >= countChunkNeed ) {
							break;
						}
					}
				}

				// Write ChunkData in File and offsetArray.
				if( vacanciesSegCount >= countChunkNeed ) {  // Null Space has Enough space to data.
					offsetIndexStart = vacanciesSegStart;
					SetOffset(chunkPos, ((vacanciesSegStart << 8) | countChunkNeed));
					for( int i = 0; i < countChunkNeed; i++ ) {
						vacancies.Set(offsetIndexStart + i, false);
					}
					WriteChunk(offsetIndexStart, data, length);
				}
				else {  // if empty area is not enough, make them.
					// No run is big enough, so the file grows by whole sectors at its end.
					dataFile.Position = dataFile.Length;   // Go to End.
					offsetIndexStart = vacancies.Count;   // === dataFile.Length/sectorSize == vacancies.Count. Goal to start at next chunk after lastest.
					vacancies.Length += countChunkNeed;   // New BitSet to new space.

					byte[] trash = new byte[sectorSize];
					for( int z = 0; z < countChunkNeed; z++ ) {
						dataFile.Write(trash, 0, sectorSize);
					}

					WriteChunk(offsetIndexStart, data, length);
					SetOffset(chunkPos, ((offsetIndexStart << 8) | countChunkNeed));
				}
			}
			// Timestamp in whole seconds, stored as an unsigned 32-bit value.
			SetChunkTimestamp(chunkPos, (uint)(Game.CurrentTimeMillis() / 1000L));
		}
		catch (IOException ex) {
			string logMessage = ex.StackTrace;
		}
	}

	public bool IsChunkSaved( ChunkPos chunkPos ) {
		return GetChunkLocation(chunkPos) != 0;
	}

	public void Close() {
		if ( !(dataFile == null)) {
			dataFile.Close();
		}
	}

	// Make offsets and save to file.
	private void SetOffset( ChunkPos chunkPos, int offset ) {
		int chunkIndex = GetChunkIndex(chunkPos);
		offsets[chunkIndex] = offset;
		// Writes the offset table entry to disk at once so the file matches the in-memory array.
		dataFile.Position = chunkIndex * intSize;
		WriteInt(dataFile, offset);
	}

	private void SetChunkTimestamp( ChunkPos chunkPos, uint timestamp ) {
		int chunkIndex = GetChunkIndex(chunkPos);
		timestamps[chunkIndex] = timestamp;
		dataFile.Position = 4096 + (chunkIndex * intSize);   // Timestamps follow the offset table.
		WriteInt(dataFile, (int)timestamp);
	}

	private void WriteChunk( int sectorNumber, byte[] data, int length ) {
		dataFile.Position = (sectorNumber * sectorSize);
		// This writes length, and the read side reads exactly dataSize bytes.
		WriteInt(dataFile, length);
		dataFile.Write(data, 0, length);
	}


}
