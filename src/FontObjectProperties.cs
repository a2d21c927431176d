/*
 * Pushes the inspector's text, sorting layer name and order onto the FontObject on the same
 * object, both at Start and whenever inspector values change through OnValidate.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class FontObjectProperties : MonoBehaviour
{
    public string text;
    public int sortOrder;
    public string sortingLayer;

    // Use this for initialization
    void Start()
    {
        SetAll();
    }

    void OnValidate()
    {
        SetAll();
    }

    void SetAll()
    {
        FontObject fontObject = GetComponent<FontObject>();

        fontObject.Text = text;
        fontObject.SortLayer = SortingLayer.NameToID(sortingLayer);
        fontObject.SortOrder = sortOrder;
    }
}
