using UnityEngine;

/// <summary>
/// Control con balón del tutorial: as in the match, but the jump shot is the tutorial's, A with a
/// rival close in front only spins past him (when moving), a lost ball leaves the player in
/// the tutorial's neutral control and one handed back after going out is his again.
/// </summary>
[NetState(PlayerStates.None)]
public class PlayerControlAttackCBTutorial : PlayerControlAttackCB
{
	private static readonly PlayerControlAttackCBTutorial m_instance = new PlayerControlAttackCBTutorial();

	public new static PlayerControlAttackCBTutorial instance
	{
		get { return m_instance; }
	}

	protected override State<BasketPlayer> shotJump { get { return PlayerShotJumpTutorial.instance; } }
	protected override State<BasketPlayer> spin { get { return PlayerSpinTutorial.instance; } }
	protected override State<BasketPlayer> push { get { return null; } }

	protected override bool holdsBall(BasketPlayer _player)
	{
		if (_player.haveBall)
			return true;
		BasketBall ball = BasketCourt.ball;
		// A ball that went out is handed back to him held by no one (MatchManagerTutorial.onBallOut).
		if (ball.owner != null || ball.stateMachine.current != BallGrab.instance)
		{
			_player.stateMachine.endState(PlayerControlNeutroTutorial.instance);
			return false;
		}
		ball.owner = _player;
		return true;
	}
}
