/*
 * Draws one horizontally repeating background strip that trails the camera by a ratio from 0 to 1:
 * at 0 it follows the camera exactly, and at 1 it stays fixed in the world. The constructor wraps
 * a static mesh that every layer shares. It then sets Ratio, which derives a fog blend for the
 * layer's own material. Each frame Update copies the parallax and fog colors from the world's
 * environment provider into that material. It then moves the object to the point returned by the
 * Transform delegate.
 */
using System;


using UnityEngine;

public class ParallaxLayer : SceneryLayer
{
	private const float assetPixelWidth = 640;
	private const float assetPixelHeight = 90;

	private const float assetHeight = 5.625f;
	private const float assetWidth = 40;

	public GameObject Mesh { get; private set; }
	private float ratio;
  private static Mesh standardMesh;

	public ParallaxLayer(SceneryManager manager, string textureName, float ratio, int sortingLayer) : base(manager)
	{
		// Mesh must exist before Ratio is assigned, because the Ratio setter writes to this
		// object's material.
		Mesh = CreateMeshObject(StandardMesh, textureName, sortingLayer);
		Ratio = ratio;
    Transform = CameraTransform;
  }

	public override void SetParent(Transform parent) => Mesh.transform.parent = parent;

	public float Distance { get; private set; }

	public float Ratio
	{
		get => ratio;
		set
		{
			// The value is clamped here as well, so an out-of-range ratio from any caller becomes
			// 0 or 1.
			ratio = Mathf.Clamp(value, 0, 1);
			// amount of material to show between foreground and background object
			var opacity = 0.0f;
			if (ratio > 0.0f)
			{
				// euler's number
				var e = 2.718f;
				// distance to background object trick found by chance in a shader.
				var fovY = 60.0f;
				// halfPlaneWidth is 0.5 / tan(30°), about 0.866, and Distance = 0.866 / ratio -
				// 0.866. So ratio 1 gives 0, ratio 0.5 gives about 0.866, and smaller ratios grow
				// without bound. When ratio is 0 this block is skipped and Distance keeps its last
				// value.
				var halfPlaneWidth = 0.5f / Mathf.Tan(fovY / 2 * Mathf.Deg2Rad);
				Distance = halfPlaneWidth / ratio - halfPlaneWidth / 1;
				var density = 0.03f;
				// camera distance has dimishing returns.
				opacity = 1.0f / Mathf.Pow(e, Distance * density);
			}
			// _Blend is 1 - e^(-Distance * 0.03): ratio 1 gives 0, ratio 0.5 gives about 0.026,
			// and ratio 0 gives 1.
			Mesh.GetComponent<MeshRenderer>().material.SetFloat("_Blend", 1 - opacity);
		}
	}

	public override void Update(Transform camTransform)
	{
		Mesh.GetComponent<MeshRenderer>().material.SetColor("_BaseColor", SceneryManager.World.EnvironmentColorProvider.ParallaxColor);
		Mesh.GetComponent<MeshRenderer>().material.SetColor("_HighColor", SceneryManager.World.EnvironmentColorProvider.ParallaxColor);
		Mesh.GetComponent<MeshRenderer>().material.SetColor("_FogColor", SceneryManager.World.EnvironmentColorProvider.FogColor);
    Mesh.transform.position = Transform(camTransform);
  }

  /// <summary>
  /// The constructor sets this to CameraTransform; replacing it changes where Update places the
  /// layer.
  /// </summary>
  public Func<Transform, Vector2> Transform { get; set; }

  // depth dependent teleport event to achieve infinity scrolling
  public Vector2 CameraTransform(Transform camTransform)
	{
		float camX = camTransform.position.x;
		float depthDependentRatio = 1.0f - Ratio;
		float newX = camX * depthDependentRatio;
		// Shifts the layer by whole tile widths so that one of the three tiles stays under the
		// camera; the ±0.75 bias, signed by newX, is then truncated toward zero. Example: Ratio
		// 0.5 and camX 100 give newX 50 and teleports (int)(50 / 40 + 0.75) = 2, so the layer sits
		// at x 130.
		int teleports = (int)((camX * Ratio) / assetWidth + (newX >= 0 ? 0.75f : -0.75f));
		newX += teleports * assetWidth;

		// The camera height drops by 3.75 × Ratio, gains YOffset, and is then scaled by 1 - Ratio,
		// so Ratio 1 pins the layer at y 0.
		var newY = (((Component) camTransform).transform.position.y - 3.75f * Ratio + YOffset) * depthDependentRatio;

		Vector2 position = new Vector3(newX, newY);
    return position;
	}

	public float YOffset { get; set; }

	public static GameObject CreateMeshObject(Mesh mesh, string asset, int sortingLayer)
	{
		var layer = new GameObject("ParallaxLayer_" + sortingLayer) { transform = { position = new Vector3(0, 0, 0) } };
    layer.AddComponent<MeshFilter>().mesh = mesh;
		var material = new Material(Shader.Find("Unlit/ParallaxShader"));
    // Resources.Load yields null when no sprite exists at this path, and the texture access below
    // then throws.
    var sprite = Resources.Load<Sprite>("ParallaxTextures/" + asset);
		material.mainTexture = sprite.texture;
    SceneryManager.AddMeshRenderer(layer,material, "Scenery", sortingLayer);
    return layer;
	}

  public static Mesh StandardMesh
  {
    get
    {
      // The mesh is built on first access and shared by every parallax layer; each layer still
      // gets its own material.
      return standardMesh ?? (standardMesh = CreateStandardMesh());
    }
  }

  private static Mesh CreateStandardMesh()
  {
    const int layers = 3 * 2; // two sets of three

    // build a standard mesh
    int[] stdTriangles = new int[6] { 0, 1, 2, 1, 3, 2 };
    Vector3 stdNormal = new Vector3(0, -1, 0);

    int vertexCount = layers * 4;
    int triangleCount = layers * 2;

    Vector3[] vert = new Vector3[vertexCount];
    Vector2[] uvs = new Vector2[vertexCount];
    int[] tris = new int[triangleCount * 3];
    Vector3[] normals = new Vector3[vertexCount];
    Color[] colors = new Color[vertexCount];

    int currentLayer = 0;
    int a = 0, b = 1, c = 2, d = 3; // indexers

    // The top row shows the full texture over assetHeight. The bottom row is four times as tall
    // and lies below y 0, and its Icon rect covers only 1 / assetPixelHeight of the texture
    // height.
    var quads = new Quad[] {
			new Quad(new Icon(new Rect(0, 0, 1, 1)), new Rect(-1.5f * assetWidth, 0, assetWidth, assetHeight)),
			new Quad(new Icon(new Rect(0, 0, 1, 1)), new Rect(-0.5f * assetWidth, 0, assetWidth, assetHeight)),
			new Quad(new Icon(new Rect(0, 0, 1, 1)), new Rect(0.5f * assetWidth, 0, assetWidth, assetHeight)),

			new Quad(new Icon(new Rect(0, 0, 1, 1 / assetPixelHeight)), new Rect(-1.5f * assetWidth, -assetHeight * 4, assetWidth, assetHeight * 4)),
			new Quad(new Icon(new Rect(0, 0, 1, 1 / assetPixelHeight)), new Rect(-0.5f * assetWidth, -assetHeight * 4, assetWidth, assetHeight * 4)),
			new Quad(new Icon(new Rect(0, 0, 1, 1 / assetPixelHeight)), new Rect(0.5f * assetWidth, -assetHeight * 4, assetWidth, assetHeight * 4))

    };

    foreach (Quad quad in quads)
    {
      Vector2[] stdUV = quad.Icon.UVs;

      Rect r = quad.Rect;

      Color[] stdColors = new Color[4] { Color.white, Color.white, Color.white, Color.white };

      // update mesh info
      // order is logical for understanding but modulated for efficiency
      // 0 2
      // 1 3
      vert[a] = new Vector3(r.xMin, r.yMax, 0);
      vert[b] = new Vector3(r.xMax, r.yMax, 0);
      vert[c] = new Vector3(r.xMin, r.yMin, 0);
      vert[d] = new Vector3(r.xMax, r.yMin, 0);
      normals[a] = normals[b] = normals[c] = normals[d] = stdNormal;

      uvs[a] = stdUV[0];
      uvs[b] = stdUV[1];
      uvs[c] = stdUV[2];
      uvs[d] = stdUV[3];
      colors[a] = stdColors[0];
      colors[b] = stdColors[1];
      colors[c] = stdColors[2];
      colors[d] = stdColors[3];

      // calculate triangles
      int ti = currentLayer * 6;
      // Both triangles add the quad's first index a to (0,1,2) and (1,3,2), which is top-left,
      // top-right, bottom-left and then top-right, bottom-right, bottom-left. Six quads give 24
      // vertices and 36 indices.
      tris[ti] = a + stdTriangles[0];
      tris[ti + 1] = a + stdTriangles[1];
      tris[ti + 2] = a + stdTriangles[2];
      tris[ti + 3] = a + stdTriangles[3];
      tris[ti + 4] = a + stdTriangles[4];
      tris[ti + 5] = a + stdTriangles[5];

      //update loop info
      currentLayer++;
      a += 4;
      b += 4;
      c += 4;
      d += 4;
    }

    Mesh mesh = new Mesh
    {
      vertices = vert,
      triangles = tris,
      uv = uvs,
      colors = colors,
      normals = normals
    };

    return mesh;


  }



}
