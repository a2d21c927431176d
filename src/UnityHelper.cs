using UnityEngine;

public static class UnityHelper
{
    /// <summary>
    /// A copy of the prefab at the Resources path, named name.
    /// </summary>
    public static GameObject Instantiate(string resPath, string name)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(resPath));
        go.name = name;
        return go;
    }

    /// <summary>
    /// Places the transform at a world position, turned angleDeg degrees about z.
    /// </summary>
    public static void SetTransform(Transform transform, Vector2 pos, float angleDeg)
    {
        transform.position = pos;
        transform.rotation = Quaternion.Euler(0, 0, angleDeg);
    }
}
