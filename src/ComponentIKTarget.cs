/*
 * Holds a hand index on a game object, with no behaviour of its own.
 */
using UnityEngine;

public class ComponentIKTarget : MonoBehaviour
{
    public int hand;
}
