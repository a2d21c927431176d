/*
 * Passes each collider that enters this trigger and carries a ModelEntityItem to the assigned
 * callback, ignoring all others.
 */
using System;
using UnityEngine;

public class ItemDetector : MonoBehaviour
{
    public Action<ModelEntityItem> action;

    private void OnTriggerEnter2D(Collider2D other)
    {
        var entityItem = other.GetComponent<ModelEntityItem>();

        if (entityItem != null && action != null)
        {
            action.Invoke(entityItem);
        }
    }
}
