/// <summary>
/// Registers the LandHard state type under the name "landhard", with every behaviour inherited from
/// PlayerStateBase.
/// </summary>
public class PlayerStateLandHard : PlayerStateBase
{
    private const string landhard = "landhard";

    public PlayerStateLandHard() :
        base(PlayerStateType.LandHard, landhard)
    { }
}
