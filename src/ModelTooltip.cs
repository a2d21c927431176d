using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "ToolTip" object of an open UISession: it shows the ToolTip text of the hovered tram.
/// </summary>
[RequireComponent ( typeof ( Text ) )]
public class ModelTooltip : MonoBehaviour
{
    /// <summary>
    /// Null clears the text.
    /// </summary>
    public ITram Tram
    {
        set { GetComponent<Text> ().text = value == null ? "" : value.ToolTip; }
    }
}
