/// <summary>
/// Ids of the player states that travel in CMSGARBChangeState (as ushort). 0 is the invalid state.
/// </summary>
public enum PlayerStates : ushort
{
	None = 0,
	GoToStartCB,
	MsgJumpBall,
	LayUp,
	MoveToReceptionPosition,
	PreShot,
	Shot,
	ShotJump,
	WaitToReceptionPosition,
	WaitToRestartCB,
	Wait,
	ControlNeutro,
	ControlAttackCB,
	ControlDefend,
	Dunk,
	ChaseOpp,
	GoOut,
	MoveToDefensivePosition,
	MoveToOffensivePosition,
	PushHookedCB,
	Spin
}

// The namespace of state contexts that some player states name; nothing in it is used.
namespace Contexts { }
