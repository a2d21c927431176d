/// <summary>
/// Pairs a string value with a float chance. The Chance property reads and writes the same chance
/// field to satisfy IRoll.
/// </summary>
public class StringRoll : IRoll
{
    public string value;
    public float chance;

    public StringRoll()
    {
    }

    public StringRoll(string value, float chance)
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
