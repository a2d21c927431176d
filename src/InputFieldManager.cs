using UnityEngine;
using UnityEngine.UI;

public class InputFieldManager : MonoBehaviour
{
    InputField thisInput;
    public string DefaultText;
    string text;
    public InputField NextField;
    public bool IgnoreSpaces;
    // Start is called before the first frame update
    void Start()
    {
        thisInput = transform.GetComponent<InputField>();
        if (DefaultText != "")
            thisInput.text = DefaultText;

    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame since selecting the field does not count as focus.
        if (thisInput.isFocused) //cant use flags because selecting does not count as 'focus'
        {
            if (NextField != null)
                if (Input.GetKeyDown(KeyCode.Tab))
                    NextField.Select();
            if (IgnoreSpaces)
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    // Strips spaces on every space key press, leaving the field text without
                    // spaces while IgnoreSpaces is set.
                    text = thisInput.text;
                    text = text.Replace(" ", "");
                    thisInput.text = text;
                }
        }
    }
}
