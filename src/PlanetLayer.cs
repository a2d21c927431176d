
/*
 * Shows one planet sprite on a square quad that stays 5 units right of and 5 units above the
 * camera, so it never scrolls against the view. The quad mesh is built once and cached statically
 * for every planet layer. Each layer creates its own material with the planet texture.
 */
using UnityEngine;

public class PlanetLayer : SceneryLayer
{
	#region Constants

	private const float assetPixelWidth = 100;
	private const float assetPixelHeight = 100;

	private const float assetHeight = 6.25f;
	private const float assetWidth = 6.25f;

	#endregion

	public GameObject Mesh { get; private set; }
	private static Mesh standardMesh;

  public PlanetLayer(SceneryManager manager, int sortingLayer) : base(manager)
	{
    Mesh = CreateMeshObject(StandardMesh, sortingLayer);
  }

  public override void SetParent(Transform parent)
	{
		Mesh.transform.parent = parent;
	}

	public override void Update(Transform camTransform)
	{
		float camX = camTransform.position.x;
		float camY = camTransform.position.y;
		float newX = camX + 5;
		float newY = camY + 5;

    Mesh.transform.position = new Vector3(newX, newY, 0f);
  }

  public static GameObject CreateMeshObject(Mesh mesh, int sortingLayer)
  {
    GameObject layer = new GameObject("PlanetLayer_" + sortingLayer) { transform = { position = new Vector3(0, 0, 0) } };
    var mf = layer.AddComponent<MeshFilter>();
    mf.mesh = mesh;
    var material = new Material(Shader.Find("Unlit/PlanetShader"));
    // This always loads the "planet" sprite; if it is missing the sprite is null and the texture
    // access throws.
    var sprite = Resources.Load<Sprite>("ParallaxTextures/planet");
    material.mainTexture = sprite.texture;
    SceneryManager.AddMeshRenderer(layer, material, "Scenery", sortingLayer);
    return layer;
  }

	public static Mesh StandardMesh
	{
		get
		{
			return standardMesh ?? (standardMesh = CreateStandardMesh());
		}
	}

	private static Mesh CreateStandardMesh()
	{
		// build a standard mesh
		var triangles = new [] { 0, 1, 2, 1, 3, 2 };
		var normal = new Vector3(0, -1, 0);

		// A 6.25-unit square centered on the object origin, so the position set in Update is the
		// planet's center.
		var quad = new Rect(-assetWidth / 2, -assetHeight / 2, assetWidth, assetHeight);
    return new Mesh
    {
      vertices = new[] {
        new Vector3(quad.xMin, quad.yMax, 0),
        new Vector3(quad.xMax, quad.yMax, 0),
        new Vector3(quad.xMin, quad.yMin, 0),
        new Vector3(quad.xMax, quad.yMin, 0)
      },
      triangles = triangles,
      uv = new Vector2[] { 
        new Vector2(0, 1),
        new Vector2(1, 1),
        new Vector2(0, 0),
        new Vector2(1, 0)
      },
      colors = new Color[] { Color.red, Color.white, Color.white, Color.white},
      normals = new Vector3[] {
        normal,
        normal,
        normal,
        normal
      }
    };
  }
}
