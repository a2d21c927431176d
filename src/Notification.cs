/*
 * Shows a timed message on the scene's Notification FontObject, if present; the setter stamps the
 * time and Update clears the text after eight seconds.
 */
using UnityEngine;

public class Notification
{
    private FontObject outText;
    private string text;
    private float setTime;

    public Notification()
    {
        outText = GameObject.Find("Notification")?.GetComponent<FontObject>();
    }

    public string Text
    {
        get => text;
        set
        {
            setTime = Time.time;
            text = value;
            if(outText != null)
                outText.Text = text;
        }
    }

    public void Update()
    {
        if(Time.time - setTime > 8)
            Text = "";
    }
}
