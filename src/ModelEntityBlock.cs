/*
 * Empty model type for block entities, adding nothing to ModelEntity.
 */
using UnityEngine;

public class ModelEntityBlock : ModelEntity
{
}
