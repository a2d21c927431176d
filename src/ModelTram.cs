using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Shows one ITram (icon, tint and count) in its slot. Dragging it to another ModelSlot moves the
/// tram there, and hovering shows its tooltip.
/// </summary>
public class ModelTram : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler
{
    private ITram tram;

    private ITram dragged;
    private TramDragEvent dragEvent;

    /// <summary>
    /// An empty tram keeps the Image but makes it clear, so the slot still takes drops.
    /// </summary>
    public ITram Tram
    {
        get => tram;
        set
        {
            tram = value;
            bool empty = tram == null || ( tram is ItemStack stack && stack.Empty );

            Image image = GetComponent<Image> ();
            image.sprite = empty ? null : Resources.Load<Sprite> ( ModelEntityItem.ITEM_TEXTURE_PATH + tram.GetIcon () );
            image.color = empty ? Color.clear : tram.Color;

            GetComponentInChildren<Text> ().text = empty || tram.GetCount () < 2 ? "" : tram.GetCount ().ToString ();
        }
    }

    /// <summary>
    /// ModelSlot.Notify skips a hidden ModelTram, so the slot redraws when it is shown again.
    /// </summary>
    private void OnEnable ()
    {
        ModelSlot modelSlot = GetComponent<ModelSlot> ();
        if ( modelSlot != null )
        {
            modelSlot.Notify ();
        }
    }

    /// <summary>
    /// The button picks how much the slot gives up (see the Slot's ExtractTram).
    /// </summary>
    public void OnBeginDrag ( PointerEventData eventData )
    {
        dragEvent = new TramDragEvent ( eventData.button ) { OriginalModelSlot = GetComponentInParent<ModelSlot> () };
        dragged = dragEvent.OriginalModelSlot.Slot.ExtractTram ( dragEvent );
    }

    /// <summary>
    /// The tram goes to the slot under the pointer. What that slot refuses or leaves over goes back to
    /// the slot it came from.
    /// </summary>
    public void OnEndDrag ( PointerEventData eventData )
    {
        if ( dragged == null )
        {
            return;
        }

        ModelSlot target = eventData.pointerEnter != null ? eventData.pointerEnter.GetComponentInParent<ModelSlot> () : null;
        if ( target == null || target.Slot.InjectTram ( dragged, dragEvent ) != InjectResult.OK )
        {
            dragEvent.OriginalModelSlot.Slot.InjectTram ( dragged, dragEvent );
        }

        dragged = null;
    }

    public void OnPointerEnter ( PointerEventData eventData )
    {
        ModelTooltip tooltip = FindObjectOfType<ModelTooltip> ();
        if ( tooltip != null )
        {
            tooltip.Tram = tram;
        }
    }

    public void OnPointerExit ( PointerEventData eventData )
    {
        ModelTooltip tooltip = FindObjectOfType<ModelTooltip> ();
        if ( tooltip != null )
        {
            tooltip.Tram = null;
        }
    }
}
