/// <summary>
/// Weighted-pick entry holding an int and its chance.
/// </summary>
public class IntRoll : IRoll
{
    public int value;
    public float chance;

    public IntRoll()
    {
    }

    public IntRoll(int value, float chance)
    {
        this.value = value;
        this.chance = chance;
    }

    public float Chance
    {
        get
        {
            return this.chance;
        }
        set
        {
            this.chance = value;
        }
    }
}
