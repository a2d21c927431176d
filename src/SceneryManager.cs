/*
 * Owns a root "Scenery" object and the ordered list of layers parented under it. UpdateAll passes
 * the camera transform to every layer. The constructor adds the planet layer, then the sky fog
 * layer, then lets the zone's climate add its parallax layers.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.Rendering;

public class SceneryManager
{
	public GameObject SceneryNode { get; private set; }
	public const string SceneryNodeName = "Scenery";
	public World World { get; private set; }

	public List<SceneryLayer> layers = new List<SceneryLayer>();

	public SceneryManager(World world)
	{
		this.World = world;
		SceneryNode = new GameObject();
		SceneryNode.name = SceneryNodeName;
		// The order matters: each layer's sorting order is layers.Count at creation, so the planet
		// gets 0, sky fog gets 1, and the climate's parallaxes follow.
		AddPlanetLayer();
    AddSkyFogLayer();
		world.Zone.Climate.AddParallaxes(this);
	}

	public void AddLayer(SceneryLayer layer)
	{
		layer.SetParent(SceneryNode.transform);
		layers.Add(layer);
	}

	public ParallaxLayer AddParallaxLayer(string textureName, float ratio)
	{
		ratio = Mathf.Clamp(ratio, 0, 1);
		var paraLayer = new ParallaxLayer(this, textureName, ratio, layers.Count);
		AddLayer(paraLayer);
		return paraLayer;
	}

	public PlanetLayer AddPlanetLayer()
	{
		var layer = new PlanetLayer(this, layers.Count);
		AddLayer(layer);
		return layer;
	}

	public SkyFogLayer AddSkyFogLayer()
	{
		var layer = new SkyFogLayer(this, layers.Count);
    AddLayer(layer);
    return layer;
  }



	public void UpdateAll(Transform camTransform)
	{
		foreach (var layer in layers)
		{
			layer.Update(camTransform);
		}
	}

  public static MeshRenderer AddMeshRenderer(GameObject meshObject, Material material, string sortingLayerName, int sortingOrder = 0)
  {
    var mr = meshObject.AddComponent<MeshRenderer>();
    mr.material = material;
    // Scenery meshes use no light or reflection probes, and they neither cast nor receive shadows.
    mr.lightProbeUsage = LightProbeUsage.Off;
    mr.reflectionProbeUsage = ReflectionProbeUsage.Off;
    mr.shadowCastingMode = ShadowCastingMode.Off;
    mr.receiveShadows = false;
    mr.sortingLayerName = sortingLayerName;
    mr.sortingOrder = sortingOrder;
    return mr;
  }

}
