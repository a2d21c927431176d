/*
 * A block model whose position reads and writes its transform directly.
 */
using UnityEngine;

public class ModelEntityBlockClock : ModelEntityBlock
{
    public override Vector2 Position
    {
        get => gameObject.transform.position;
        set => gameObject.transform.position = value;
    }
}
