/*
 * Entity that cycles its sprite colour through blue, yellow, red and green, using a static counter
 * shared by every pit ball model fetched.
 */
using Assets.Scripts.Entity;
using UnityEngine;

[Register("pitball")]
public class EntityPitBall : EntityMoving
{
    private const string MODELNAME = "pitball";
    private static int instances;
    
    public EntityPitBall(World world) : base(world) {}

    protected override ModelEntity FetchModel()
    {
        ModelEntity result = ModelDictionary.Instantiate(MODELNAME);
        Color color = Color.black;
        // The counter advances per model fetched; for example, the fifth fetch sees 4, and 4 % 4 =
        // 0 gives blue.
        switch (instances++ % 4)
        {
            case 0:
                color = Color.blue;
                break;
            case 1:
                color = Color.yellow;
                break;
            case 2:
                color = Color.red;
                break;
            case 3:
                color = Color.green;
                break;
        }
        result.GetComponent<SpriteRenderer>().color = color;
        return result;
    }
}
