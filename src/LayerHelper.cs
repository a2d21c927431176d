/// <summary>
/// Physics layers of the game objects: Unity's Default and the project's own user layers.
/// </summary>
public static class LayerHelper
{
    public const int Default = 0;
    public const int Item = 8;
    public const int ItemWaiting = 9;
    public const int Player = 10;
}
