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

	public override void Execute(BasketPlayer _player)
	{
		if (!_player.haveBall)
		{
			BasketBall ball = BasketCourt.ball;
			// A ball that went out is handed back to him held by no one (MatchManagerTutorial.onBallOut).
			if (ball.owner != null || ball.stateMachine.current != BallGrab.instance)
			{
				_player.stateMachine.endState(PlayerControlNeutroTutorial.instance);
				return;
			}
			ball.owner = _player;
		}
		if (ControlPlay.m_directions != 0) _player.target = _player.position + ControlPlay.move;
		if (m_waitRelease)
		{
			m_waitRelease = ControlPlay.actionA || ControlPlay.actionB;
		}
		else if (ControlPlay.actionB)
		{
			if ((_player.position - _player.team.attackBasket.position2D).sqrMagnitude < 4.5f * 4.5f)
				_player.stateMachine.changeState(PlayerLayUp.instance);
			else
				_player.stateMachine.changeState(PlayerShotJumpTutorial.instance);
			return;
		}
		else if (ControlPlay.actionA)
		{
			if (closeRival(_player) != null)
			{
				if (!_player.atTarget) _player.stateMachine.changeState(PlayerSpinTutorial.instance);
			}
			else
			{
				BasketPlayer receiver = passTarget(_player);
				if (receiver != null) _player.stateMachine.changeState(PlayerMakePass.instance.setValues(receiver, true));
			}
			return;
		}
		OnMove(_player);
	}
}
