using UnityEngine;

/// <summary>
/// A screen-sized quad that follows the camera, tinted with the sky fog colour.
/// </summary>
public class SkyFogLayer : SceneryLayer
{
	// 640 by 360 pixels at 16 pixels per unit.
	private const float width = 40f;
	private const float height = 22.5f;

	public GameObject Mesh { get; private set; }

	public SkyFogLayer(SceneryManager manager, int sortingLayer) : base(manager)
	{
		Mesh = new GameObject("SkyFogLayer_" + sortingLayer);
		Mesh.AddComponent<MeshFilter>().mesh = CreateMesh();
		SceneryManager.AddMeshRenderer(Mesh, new Material(Shader.Find("Unlit/Color")), "Scenery", sortingLayer);
	}

	public override void SetParent(Transform parent) => Mesh.transform.parent = parent;

	/// <summary>
	/// The colour is read here, not in the constructor, because the world's environment colours
	/// do not exist yet when the layer is built.
	/// </summary>
	public override void Update(Transform camTransform)
	{
		Mesh.GetComponent<MeshRenderer>().material.color = SceneryManager.World.EnvironmentColorProvider.SkyFogColor;
		Mesh.transform.position = new Vector3(camTransform.position.x, camTransform.position.y, 0f);
	}

	private static Mesh CreateMesh()
	{
		var quad = new Rect(-width / 2, -height / 2, width, height);
		return new Mesh
		{
			vertices = new[] {
				new Vector3(quad.xMin, quad.yMax, 0),
				new Vector3(quad.xMax, quad.yMax, 0),
				new Vector3(quad.xMin, quad.yMin, 0),
				new Vector3(quad.xMax, quad.yMin, 0)
			},
			triangles = new[] { 0, 1, 2, 1, 3, 2 }
		};
	}
}
