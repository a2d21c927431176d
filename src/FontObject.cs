using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// The FontObject is a component for Unity game objects that acquires all the mesh components automatically,
/// creates components as necessary, and is intended to support exposure of font object data to the
/// inspector.
/// </summary>
public class FontObject : MonoBehaviour
{
    // The mesher for this font object
    protected FontMesher fontMesher;

    // Mesh filter for mesh generation from the font mesher
    protected MeshFilter meshFilter;

    // The mesh most recently built for the mesh filter
    private Mesh builtMesh;

    // Mesh renderer for rendering the font mesh with the appropriate material
    protected MeshRenderer meshRenderer;

    // The text for this font object
    private string text = "";

    // The sort order of this font object
    private int sortOrder;

    // The sorting layer of this font object
    private int sortLayer;

    // The tint of this font object's renderer
    private Color tint = Color.white;

    // The material to be used for this font object
    public Material material;

    // The sprite
    private Sprite sprite;


    public string Text
    {
        get
        {
            return text;
        }

        // Rebuilds only on change; assigning null throws here, since Equals is called on the
        // value.
        set
        {
            // only once! 
            if (!value.Equals(text))
            {
                text = value;
                BuildText();
            }
        }
    }

    public Rect Size
    {
        get;
        private set;
    }

    public int SortOrder
    {
        get
        {
            return sortOrder;
        }

        set
        {
            sortOrder = value;
            UpdateRenderer();
        }
    }

    public int SortLayer
    {
        get
        {
            return sortLayer;
        }

        set
        {
            sortLayer = value;
            UpdateRenderer();
        }
    }

    public Material Material
    {
        get
        {
            return material;
        }

        private set
        {
            material = value;
            UpdateRenderer();
        }
    }

    public Color Tint
    {
        get
        {
            return tint;
        }

        set
        {
            tint = value;
            UpdateRenderer();
        }
    }

    public Sprite Sprite
    {
        get
        {
            return sprite;
        }

        set
        {
            sprite = value;
            UpdateRenderer();
        }
    }

    public FontObject()
    {
        this.fontMesher = new FontMesher();
    }

    /// <summary>
    /// Initilization method
    /// @pre a MeshFilter and MeshRenderer are both potentially already attached 
    /// @post Sets references for the MeshFilter and MeshRenderer, and adds them if necessary
    /// </summary>
    private void Start()
    {
        // Reuses renderer components placed in the editor and only adds them when absent.
        meshFilter = GetComponent<MeshFilter>();
        if (meshFilter == null)
        {
            meshFilter = gameObject.AddComponent<MeshFilter>();
        }

        meshRenderer = GetComponent<MeshRenderer>();
        if (meshRenderer == null)
        {
            meshRenderer = gameObject.AddComponent<MeshRenderer>();
        }

        meshRenderer.lightProbeUsage = LightProbeUsage.Off;
        meshRenderer.reflectionProbeUsage = ReflectionProbeUsage.Off;
        meshRenderer.shadowCastingMode = ShadowCastingMode.Off;

        meshRenderer.shadowCastingMode = ShadowCastingMode.Off;
        meshRenderer.receiveShadows = false;

        // Setting the properties triggers UpdateRenderer, which now has a renderer to apply them
        // to.
        Material = new Material(Shader.Find("Sprites/Default"));
        Sprite = Resources.Load<Sprite>("Fonts/outline");

        // Text assigned before Start only computed Size because the filter was still null, so the
        // mesh is built here.
        BuildText();
    }

    private void UpdateRenderer()
    {
        // Setters may run before Start; the values are kept in fields and applied once the
        // renderer exists.
        if (meshRenderer != null)
        {
            if (Material != null)
            {
                meshRenderer.material = Material;
                if (Sprite != null)
                {
                    Material.mainTexture = Sprite.texture;
                }
            }
            meshRenderer.sortingLayerID = SortLayer;
            meshRenderer.sortingOrder = SortOrder;
            // The tint goes through the material colour, which multiplies with the per-vertex
            // colour codes from the mesher.
            meshRenderer.material.color = Tint;
        }
    }

    private void BuildText()
    {
        // Size is updated even before the mesh filter exists, so layout code can read it
        // immediately.
        Size = FontMesher.fontData.CalculateSize(Text);

        // update the accompanying mesh filter with a shiny clean mesh
        if (meshFilter != null)
        {
            Mesh mesh = fontMesher.MeshText(Text);
            meshFilter.mesh = mesh;
            if (builtMesh != null)
            {
                Destroy(builtMesh);
            }
            builtMesh = mesh;
        }
    }
}
