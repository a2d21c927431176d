/*
 * Collects named debug lines and sixteen indexed generic messages, and renders them into the
 * FontObject on the scene object named "Debug" on every fifteenth game update while shown. Static
 * helpers forward logging and line drawing to Unity. Lines supply their text through delegates, so
 * each refresh reads current values. Hiding the panel empties the text at the next refresh.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Debug
{
    /// <summary>
    /// A labelled debug entry whose delegate appends the value text after the label; inactive lines
    /// are skipped entirely.
    /// </summary>
    public class Line
    {
        public string Name { get; }

        public bool Active { get; set; } = true;

        private readonly LineDelegate lineDelegate;
        public Line(string name, LineDelegate lineDelegate)
        {
            Name = name;
            this.lineDelegate = lineDelegate;
        }

        public delegate void LineDelegate(StringBuilder build);

        public void Echo(StringBuilder build)
        {
            if (!Active) return;
            // The label is wrapped in § marker pairs for the FontObject text, then the delegate
            // appends the value and a newline ends the entry.
            build.Append('§').Append('e').Append(Name).Append(": ").Append('§').Append('r');
            lineDelegate(build);
            build.AppendLine();
        }
    }

    /// <summary>
    /// Refresh happens on updates whose count is a multiple of 15, such as 0, 15 and 30; generic
    /// slots use indices 0 to 15.
    /// </summary>
    public const int UPDATE_FRAMES = 15;
    public const int NUM_GENERIC_LINES = 16;
    private readonly string[] genericBuffer = new string[NUM_GENERIC_LINES];

    private readonly List<Line> lines = new List<Line>();
    private FontObject debugText;

    public bool Show
    {
        get;
        set;
    }

    public bool ToggleShow() => Show = !Show;

    public Debug()
    {
        debugText = GameObject.Find("Debug").GetComponent<FontObject>();
        debugText.Tint = new Color(1, 1, 1, 0.33f);
    }

    public void Add(Line debugLine)
    {
        lines.Add(debugLine);
    }

    public void Rem(Line debugLine)
    {
        lines.Remove(debugLine);
    }

    public void Update()
    {
        if (Game.Instance.Updates % UPDATE_FRAMES == 0)
        {
            if (Show)
            {
                StringBuilder builder = new StringBuilder();
                foreach (Line line in lines)
                    line.Echo(builder);
                builder.AppendLine();
                // Generic messages follow a blank line, printed as "index: message"; null or empty
                // slots are skipped.
                for (int i = 0; i < NUM_GENERIC_LINES; i++)
                {
                    if (genericBuffer[i] != null && genericBuffer[i].Length > 0)
                    {
                        builder.Append(i).Append(": ").AppendLine(genericBuffer[i]);
                    }
                }
                debugText.Text = builder.ToString();
            }
            else
            {
                // Hiding also clears the text only on refresh updates, so it can take up to 14
                // updates to show.
                debugText.Text = "";
            }
        }
    }

    /// <summary>
    /// Indices outside 0 to 15 are ignored silently; passing null or empty hides that slot at the
    /// next refresh.
    /// </summary>
    public void LogGeneric(string message, int index = 0)
    {
        if (index >= 0 && index < NUM_GENERIC_LINES)
        {
            genericBuffer[index] = message;
        }
    }

    public static void Log(object obj)
    {
        UnityEngine.Debug.Log(obj);
    }
    public static void LogWarning(object obj)
    {
        UnityEngine.Debug.Log(obj);
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color color = default)
    {
        UnityEngine.Debug.DrawLine(start, end, color);
    }

    public static void OutlineBlock(BlockPos pos, Color boxColor)
    {
        // The square is centred on pos.Vector2; for example, (3, 4) gives corners (2.5, 3.5),
        // (2.5, 4.5), (3.5, 4.5) and (3.5, 3.5), drawn in that order and closed back to the first.
        Vector2 vec1 = pos.Vector2 - new Vector2(0.5f, 0.5f);
        Vector2 vec2 = vec1 + Vector2.up;
        Vector2 vec3 = vec2 + Vector2.right;
        Vector2 vec4 = vec3 + Vector2.down;

        UnityEngine.Debug.DrawLine(vec1, vec2, boxColor);
        UnityEngine.Debug.DrawLine(vec2, vec3, boxColor);
        UnityEngine.Debug.DrawLine(vec3, vec4, boxColor);
        UnityEngine.Debug.DrawLine(vec4, vec1, boxColor);
    }
}
