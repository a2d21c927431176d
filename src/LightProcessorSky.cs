/*
 * Computes sky light for the same fixed grid and writes it to the light output. Pass1 seeds each
 * grid column with the sky colour from the daylight provider's chunk passivity, then walks down
 * through background blocks multiplying by each block's light colour and stores the result per
 * cell. Pass2 overwrites cells that aren't fully white with the product of the foreground and
 * cached block light colours. Pass3 gives every cell that is still black light gathered by short
 * upward rays that stop at lit cells. The passes share the cache and must run in this order; when
 * disabled, every cell is set to white.
 */
using UnityEngine;

public class LightProcessorSky
{
	public const int GRID_WIDTH = 43; //42 + one physical block for interpolating for shaders
	public const int GRID_HEIGHT = 25; //24 + one block for interpolating for shaders

	private readonly LightOutput LightOutput;

	public bool Enabled { get; set; } = true;

	private readonly Color24[,] cache = new Color24[GRID_WIDTH, GRID_HEIGHT];

	private readonly RayCasterCustom<DaylightCastData> daylightRayCaster = new RayCasterCustom<DaylightCastData>();
	private readonly LightChunkCache LightChunkCache;

	private readonly DaylightCastData cdata = new DaylightCastData();

	private readonly RayCasterCustom<DaylightCastData>.Handler daylightRayCastHandler;

	public LightProcessorSky(LightProcessor parentProcessor)
	{
		LightOutput = parentProcessor.LightOutput;
		LightChunkCache = parentProcessor.LightChunkCache;

		// Runs for each block a ray crosses. An opaque block ends the ray; a passable one
		// multiplies into the filter colour. Leaving the grid ends the ray too. Reaching a lit
		// cached cell adds its colour scaled by 1 / (2 · max(dist, 1)) and the filter, then stops;
		// for example a white cell 4 blocks away contributes an eighth of white.
		daylightRayCastHandler = (Vector2 point, Vector2Int blockPos, float dist, DaylightCastData data) =>
		{
			Vector2Int myPos = LightOutput.Pos;

			int blockX = blockPos.x - myPos.x;
			int blockY = blockPos.y - myPos.y;

			BlockLightBehavior blink = LightChunkCache.GetBlockLightBehavior(blockPos);
			if (!blink.PassesLight)
			{
				data.partDistance = dist;
				return false;
			}

			data.FilterColor *= blink.Color;

			if (blockX >= 0 && blockX < GRID_WIDTH && blockY >= 0 && blockY < GRID_HEIGHT)
			{
				Color24 byDistColor = cache[blockX, blockY];
				if (!byDistColor.IsBlack)
				{
					float radius = Mathf.Max(dist, 1);
					float lum = 1f / radius / 2;

					Color24 c = byDistColor * lum * data.FilterColor;

					data.OutColor += c;

					data.partDistance = dist;
					return false;
				}
			}
			else
			{
				return false;
			}

			return true;
		};
	}

	public void Update(World world)
	{
		if (Enabled)
		{
			Pass1(world);
			Pass2(world);
			Pass3(world);
		}
		else
		{
			ByPass();
		}

		UpdateTexture();
	}

	private void ByPass()
	{
		for (int y = 0; y < GRID_HEIGHT; y++)
		{
			for (int x = 0; x < GRID_WIDTH; x++)
			{
				LightOutput.Set(x, y, Color.white);
			}
		}
	}

	public void UpdateTexture()
	{
		LightOutput.ApplySky();
	}

	private void Pass1(World world)
	{
		int left = LightOutput.Pos.x;
		int top = LightOutput.Pos.y;
		// Chunk row just above the one holding maxBlockY, whose passivity seeds each column; for
		// example top = 0 gives sectorFrom = 2 and maxBlockY = 31.
		int sectorFrom = (top + GRID_HEIGHT >> 4) + 1;

		// Chunk column of the grid's left edge; four chunks (64 blocks) always cover the 43-wide
		// grid from any offset inside that chunk.
		int startX = left >> 4;
		
		SkyLightStrip[] stripsX = new[]
		{
			world.DaylightProvider.GetChunkPassivity(new ChunkPos(startX, sectorFrom)),
			world.DaylightProvider.GetChunkPassivity(new ChunkPos(startX + 1, sectorFrom)),
			world.DaylightProvider.GetChunkPassivity(new ChunkPos(startX + 2, sectorFrom)),
			world.DaylightProvider.GetChunkPassivity(new ChunkPos(startX + 3, sectorFrom))
		};

		// Offset of the left edge within its chunk, 0 to 15; as it increments, >> 4 picks the
		// strip and & 15 the column within it.
		int blockIndex = left - (startX << 4);

		for (int fillX = 0; fillX < GRID_WIDTH; fillX++)
		{
			SkyLightStrip strip = stripsX[blockIndex >> 4];
			// Row 0 briefly holds the column's incoming sky colour; the downward walk below
			// overwrites it.
			cache[fillX, 0] = strip.Get(blockIndex & 15);
			blockIndex++;
		}

		int maxBlockY = (sectorFrom << 4) - 1;
		int minBlockY = top;
		int deltaY = -maxBlockY + minBlockY + GRID_HEIGHT;

		for (int blockX = 0; blockX < GRID_WIDTH; blockX++)
		{
			Color24 currentColor = cache[blockX, 0];

			int offsetY = deltaY;
			int worlBlocktX = left + blockX;
			// Chosen so that after the pre-decrement each world row lands at cache row worldBlockY
			// − top; rows above the grid fall outside 0..GRID_HEIGHT − 1 and only attenuate the
			// colour.
			int cacheY = GRID_HEIGHT - offsetY + 1;

			for (int worldBlockY = maxBlockY; worldBlockY >= minBlockY; worldBlockY--)
			{
				cacheY--;

				// Once a column turns black it stays black, so block lookups below that point are
				// skipped.
				if (!currentColor.IsBlack)
				{
					BlockState blockState = world.GetBlockState(new BlockPos(worlBlocktX, worldBlockY, BlockLayer.BG));
					BlockLightBehavior blink = blockState.Block.GetLightBehaviour(blockState);
					Color24 col = blink.PassesLight ? blink.Color : Color24.black;

					currentColor *= col;
				}

				if (cacheY >= 0 && cacheY < GRID_HEIGHT)
				{
					cache[blockX, cacheY] = currentColor;
				}

				offsetY++;
			}
		}
	}

	private void Pass2(World world)
	{
		Vector2Int lightOutputPos = LightOutput.Pos;
		for (int y = 0; y < GRID_HEIGHT; y++)
		{
			for (int x = 0; x < GRID_WIDTH; x++)
			{
				if (!cache[x, y].IsWhite)
				{
					Vector2Int gridPos = new Vector2Int(x, y);
					Vector2Int worldPos = lightOutputPos + gridPos;
					if (worldPos.y >= -4)
					{
						BlockState blockState = world.GetBlockState(new BlockPos(worldPos, BlockLayer.FG));
						BlockLightBehavior blink = LightChunkCache.GetBlockLightBehavior(worldPos);
						BlockLightBehavior localLink = blockState.Block.GetLightBehaviour(blockState);
						// A cell is overwritten only when both the foreground block and the cached
						// block behaviour pass light; otherwise the walked-down value stays.
						if (localLink.PassesLight && blink.PassesLight)
						{
							cache[x, y] = localLink.Color * blink.Color;
						}
					}
				}
			}
		}
	}

	private void Pass3(World world)
	{
		Vector2Int lightOutputPos = LightOutput.Pos;

		for (int y = 0; y < GRID_HEIGHT; y++)
		{
			for (int x = 0; x < GRID_WIDTH; x++)
			{
				Vector2Int gridPos = new Vector2Int(x, y);

				Vector2Int point = lightOutputPos + gridPos;

				Color24 pointLight = cache[x, y];

				// Only fully dark cells cast rays; lit cells keep their cached colour.
				if (pointLight.IsBlack)
				{
					cdata.Reset();
					cdata.angle = 0;

					// Tries the five directions in order, accumulating into OutColor, and stops
					// early once it reaches white.
					while (cdata.angle < cdata.vectorAngles.Length)
					{
						Vector2 from = point;

						Vector2 to = from + cdata.vectorAngles[cdata.angle];

						Vector2 deltaPos = (to - from).normalized;

						// Matches the 8-block length of each vector in vectorAngles.
						float distance = 8;

						cdata.partDistance = distance;

						from += deltaPos * 0.1f;

						daylightRayCaster.Cast(from, to, daylightRayCastHandler, cdata);

						if (cdata.OutColor.IsWhite)
						{
							break;
						}

						cdata.angle++;
					}

					pointLight = cdata.OutColor;
				}

				LightOutput.Set(x, y, pointLight);
			}
		}
	}

	/// <summary>
	/// Per-ray state shared by every cell; Reset clears the accumulated OutColor and the multiplied
	/// FilterColor before each cell's rays.
	/// </summary>
	private class DaylightCastData
	{
		public float partDistance;

		public Color24 OutColor;
		public Color24 FilterColor;

		public int angle;
		public Vector2[] vectorAngles;

		public DaylightCastData()
		{
			OutColor = Color24.black;

			float r = 8;

			// Fractions of π, so about ±41° and ±22° either side of straight up; each becomes
			// (sin, cos) · 8, for example 0 gives (0, 8).
			float[] angles = { -0.23f, -0.12f, 0, 0.12f, 0.23f };

			vectorAngles = new Vector2[angles.Length];

			for (int i = 0; i < angles.Length; i++)
			{
				vectorAngles[i] = new Vector2(Mathf.Sin(angles[i] * Mathf.PI), Mathf.Cos(angles[i] * Mathf.PI)) * r;
			}
		}

		public void Reset()
		{
			OutColor = Color24.black;
			FilterColor = Color24.white;
		}
	}
}
