/*
 * Records which mouse button started a slot drag, mapped from Unity's pointer button, along with
 * the model slot it came from. Slots read DragType to decide how much to extract.
 */
using UnityEngine.EventSystems;

public class TramDragEvent
{
    public enum MouseButton
    {
        LEFT,
        MIDDLE,
        RIGHT
    }

    public ModelSlot OriginalModelSlot { get; set; }

    public MouseButton DragType { get; set; }

    public TramDragEvent(PointerEventData.InputButton mousebutton)
    {
        // Any other button leaves DragType at the enum default, LEFT.
        switch (mousebutton)
        {
            
            case PointerEventData.InputButton.Left:
                DragType = MouseButton.LEFT;
                break;
            case PointerEventData.InputButton.Middle:
                DragType = MouseButton.MIDDLE;
                break;
            case PointerEventData.InputButton.Right:
                DragType = MouseButton.RIGHT;
                break;
        }
    }
}
