using UnityEngine;

/// <summary>
/// Control neutro del tutorial. The human's player walks with the directions and picks up a loose
/// ball he walks to; A tries to steal from a rival carrier within 3
/// units and B jumps to block him. Any other player just waits, with the ball if he has it.
/// </summary>
[NetState(PlayerStates.None)]
public class PlayerControlNeutroTutorial : PlayerControlNeutro
{
	private static readonly PlayerControlNeutroTutorial m_instance = new PlayerControlNeutroTutorial();

	public new static PlayerControlNeutroTutorial instance
	{
		get { return m_instance; }
	}

	private bool m_waitRelease;

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = true;
		if (_player.team == BasketTeam.me) m_waitRelease = ControlPlay.actionA || ControlPlay.actionB;
	}

	public override void Execute(BasketPlayer _player)
	{
		if (_player.team != BasketTeam.me || !_player.onControl)
		{
			_player.stop();
			_player.lookAt(BasketCourt.ball.position);
			_player.Play(_player.haveBall ? "IdleCB" : "Idle", false);
			return;
		}
		if (_player.haveBall)
		{
			_player.stateMachine.endState(PlayerControlAttackCBTutorial.instance);
			return;
		}
		BasketBall ball = BasketCourt.ball;
		if (PlayerPickBallDo.loose)
		{
			if (!_player.atTarget && Utils.Distance2D(ball.position, _player.position) < 1f && ball.position.y < 2.5f)
			{
				ball.owner = _player;
				ball.stateMachine.changeState(BallGrab.instance);
				_player.stateMachine.changeState(PlayerPickBallDoTutorial.instance, 2);
				return;
			}
		}
		if (ControlPlay.m_directions != 0)
		{
			_player.target = _player.position + ControlPlay.move;
		}
		if (m_waitRelease)
		{
			m_waitRelease = ControlPlay.actionA || ControlPlay.actionB;
		}
		else if (PlayerControlDefend.stealOrBlock(_player, ball.owner))
		{
			return;
		}
		OnMove(_player);
	}
}
