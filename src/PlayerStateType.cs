/// <summary>
/// Byte ids of player states, from Idle 0 to Fly 14.
/// </summary>
public enum PlayerStateType : byte
{
	Idle,
	Step,
	Run,
	Walk,
	Jump,
	Fall,
	Land,
	LandHard,
	Drop,
	CrouchIn,
	Crouch,
	CrouchOut,
	LedgeGrab,
	Slide,
	Fly
}
