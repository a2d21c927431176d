/*
 * Computes point-light contributions for a fixed grid of cells anchored at the light output's
 * position, writes them into that output, then applies it. Pass1 casts a ray from every cell
 * toward each light listed for the cell's chunk that is within range, and adds the light's colour
 * only if the ray reaches it unblocked, tinted by each passable block crossed. Pass2 then adds
 * each glowing block's colour to the four grid corners around it. When disabled, every cell is set
 * to black instead. One cast-data object is reused for all rays, so casts must stay sequential.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightProcessorLocal
{
	public const int GRID_WIDTH = 43; //42 + one physical block for interpolating for shaders

	public const int GRID_HEIGHT = 25; //24 + one block for interpolating for shaders

	private readonly LightOutput LightOutput;

	public bool Enabled { get; set; } = true;

	private readonly RayCasterCustom<LocallightCastData> rayCaster = new RayCasterCustom<LocallightCastData>();

	private readonly LightChunkCache LightChunkCache;

	private readonly RayCasterCustom<LocallightCastData>.Handler localRayCastHandler;

	private readonly LocallightCastData ldata = new LocallightCastData();

	public LightProcessorLocal(LightProcessor parentProcessor)
	{
		LightOutput = parentProcessor.LightOutput;
		LightChunkCache = parentProcessor.LightChunkCache;

		// Runs for each block a ray crosses: a passable block multiplies its colour into the ray
		// tint and lets the ray continue, while the first opaque block records how far the ray got
		// and stops it.
		localRayCastHandler = (Vector2 point, Vector2Int blockPos, float dist, LocallightCastData data) =>
		{
			BlockLightBehavior blockLight = LightChunkCache.GetBlockLightBehavior(blockPos);

			if (blockLight.PassesLight)
			{
				data.RayColor *= blockLight.Color;
				return true;
			}

			data.partDistance = dist;
			return false;
		};
	}

	public void Update(World world)
	{
		if (Enabled)
		{
			Pass1(world);
			Pass2(world);
		}
		else
		{
			ByPass();
		}

		UpdateTexture();
	}

	private void Pass1(World world)
	{
		Vector2Int lightOutputPos = LightOutput.Pos;

		for (int y = 0; y < GRID_HEIGHT; y++)
		{
			for (int x = 0; x < GRID_WIDTH; x++)
			{
				Color24 c = Color24.black;
				Vector2Int gridPos = new Vector2Int(x, y);
				BlockPos blockPos = new BlockPos(lightOutputPos + gridPos);
				List<LocalLight> lights = LightChunkCache.GetLights(blockPos.ChunkPos);

				for (int l = 0; l < lights.Count; l++)
				{
					LocalLight light = lights[l];
					// Squared distance from cell to light, compared with the squared range so the
					// square root is only taken for lights in reach.
					float dist = (light.pos - lightOutputPos - gridPos).SqrMagnitude();
					// Range plus one, capped at LUMMAX; for example a light of range 4 is tested
					// against cells up to 5 blocks away.
					float r = Mathf.Clamp((light.Range) + 1, 0.0f, LocalLight.LUMMAX);

					if (dist <= r * r)
					{
						Vector2 from = lightOutputPos + gridPos;
						Vector2 to = light.pos;
						Vector2 deltaPos = to - from;
						float distance = Mathf.Sqrt(dist);

						ldata.partDistance = distance;
						ldata.RayColor = Color.white;

						Vector2 step = deltaPos / distance;

						from += step * 0.1f;

						rayCaster.Cast(from, to, localRayCastHandler, ldata);

						// partDistance keeps the full distance only when the handler met no opaque
						// block, so any smaller value means the light is occluded for this cell.
						if (ldata.partDistance >= distance)
						{
							c += ldata.RayColor * light.GetColor(deltaPos, light.Lum);
						}
					}
				}

				LightOutput.Set(x, y, c);
			}
		}
	}

	private void Pass2(World world)
	{
		Vector2Int lightOutputPos = LightOutput.Pos;

		// Stops one short in both axes because each glowing block also writes to x + 1 and y + 1.
		for (int y = 0; y < GRID_HEIGHT - 1; y++)
		{
			for (int x = 0; x < GRID_WIDTH - 1; x++)
			{
				Vector2Int gridPos = new Vector2Int(x, y);
				BlockLightBehavior blockLight = LightChunkCache.GetBlockLightBehavior(lightOutputPos + gridPos);
				if (blockLight.Glows)
				{
					Color c = blockLight.Color;
					LightOutput.Add(x, y, c);
					LightOutput.Add(x + 1, y, c);
					LightOutput.Add(x, y + 1, c);
					LightOutput.Add(x + 1, y + 1, c);
				}
			}
		}
	}

	private void ByPass()
	{
		for (int y = 0; y < GRID_HEIGHT; y++)
		{
			for (int x = 0; x < GRID_WIDTH; x++)
			{
				LightOutput.Set(x, y, Color.black);
			}
		}
	}

	public void UpdateTexture()
	{
		LightOutput.ApplyLocal();
	}

	private class LocallightCastData
	{
		public float partDistance;
		public Color24 RayColor;
	}

	private delegate float CalcBrightnessDelegate(float lum, float distance);
}
