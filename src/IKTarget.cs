/*
 * Hand target for inverse kinematics: a 2D position and an angle, set together by either
 * constructor.
 */
using UnityEngine;

public struct IKTarget
{
    public Vector2 Pos;
    public float Angle;

    public IKTarget(float x, float y, float angle)
    {
        Pos = new Vector2(x, y);
        Angle = angle;
    }

    public IKTarget(Vector2 pos, float angle)
    {
        Pos = pos;
        Angle = angle;
    }
}
