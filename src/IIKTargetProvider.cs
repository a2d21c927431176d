/// <summary>
/// Gives the IK target for an anchor and a hand index.
/// </summary>
public interface IIKTargetProvider
{
	IKTarget GetTarget(ComponentIKAnchor anchor, int hand);
}
