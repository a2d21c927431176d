/*
 * Pushes the bound slot's Tram to the first ModelTram found on this object or its children, if
 * there is one.
 */
using UnityEngine;

public class ModelSlot : MonoBehaviour
{
    public Slot Slot { get; set; }

    public void Notify()
    {
        ModelTram desc = GetComponentInChildren<ModelTram>();
        if (desc != null)
        {
            desc.Tram = Slot.Tram;
        }
    }
}
