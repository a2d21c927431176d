/*
 * Base for scenery layers: keeps the owning manager and requires camera updates and reparenting.
 */
using UnityEngine;

public abstract class SceneryLayer
{
	public SceneryManager SceneryManager { get; private set; }
	public abstract void Update(Transform camTransform);
	public abstract void SetParent(Transform parent);
	protected SceneryLayer(SceneryManager manager)
	{
		SceneryManager = manager;
	}
}
