/// <summary>
/// Byte-sized enum with two layer values, FG at 0 and BG at 1.
/// </summary>
public enum BlockLayer : byte
{
    FG,
    BG
}
