/// <summary>
/// Weighted-pick entry holding a float and its chance.
/// </summary>
public class FloatRoll : IRoll
{
    public float value;
    public float chance;

    public FloatRoll()
    {
    }

    public FloatRoll(float value, float chance)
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
