using UnityEngine;

/// <summary>
/// Four pictures: closed, open, then both again facing right.
/// </summary>
public class BlockModelDoor : BlockModelSimpleMultiblock
{
    private readonly BlockDoor door;

    public BlockModelDoor(string name, BlockDoor door) : base(name, door, new Rect(0, 0, door.Width, door.Height))
    {
        this.door = door;
    }

    protected override int Pictures => 4;

    protected override int Picture(uint meta) => (door.Props.Ajar(meta) ? 1 : 0) + (door.Props.FacingRight(meta) ? 2 : 0);
}
