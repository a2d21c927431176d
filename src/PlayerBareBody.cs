/*
 * Lazily created single skin wearable. DollLayers returns a new one-element list on every call,
 * while all of those lists share one static player sprite layer.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerBareBody : IWearable
{
    private static PlayerBareBody playerBody;

    public static PlayerBareBody Instance => playerBody ?? (playerBody = new PlayerBareBody());

    private static readonly IDollLayer dollLayer = new DollLayerSimple("Sprites/Player/player");

    public List<IDollLayer> DollLayers
    {
        get
        {
            var ret = new List<IDollLayer>();
            ret.Add(dollLayer);
            return ret;
        }
    }

    public WearableType WearType => WearableType.Skin;
}
