/*
 * A text label that centres itself horizontally above its parent whenever its text changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameText : MonoBehaviour
{
    public FontObject fontObject;

    public bool Display
    {
        get => gameObject.activeSelf;
        set => gameObject.SetActive(value);
    }
    public string Text
    {
        get => fontObject.Text;
        set
        {
            fontObject.Text = value;
            Rect size = fontObject.Size;

            float x = -size.width / 2;
            // Snaps to sixteenths: a width of 3.3 gives −1.65, ×16 = −26.4, which rounds to −26,
            // so x = −1.625.
            x = Mathf.Round(x * 16) / 16;
            transform.localPosition = new Vector2(x, 2.25f);
        }
    }
    public Rect Size => fontObject.Size;

    public void Setup(Transform parent)
    {
        fontObject = gameObject.AddComponent<FontObject>();
        this.transform.SetParent(parent.transform);
        // Setting empty text also positions the label before it is hidden.
        this.Text = "";
        Display=false;
    }
}
