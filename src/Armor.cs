public class Armor
{
    // A percentage showing how much damage the player takes before resistances
    public float defense;
    public ResistanceSet resistances;
    public int lowTempRating;
    public int highTempRating;
}
