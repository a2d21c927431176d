/// <summary>
/// Four slope tile kinds LU, RU, LD, RD, numbered 0 to 3.
/// </summary>
public enum SlopeTile
{
    LU,
    RU,
    LD,
    RD
}
