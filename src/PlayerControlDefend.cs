using UnityEngine;

/// <summary>
/// Control en defensa: the human's defender walks with the directions and goes for a loose ball
/// near him. In live play A tries to steal from a rival carrier within 3 units, else hands
/// control to the teammate nearest the ball, and B jumps to block the carrier.
/// </summary>
[NetState(PlayerStates.ControlDefend)]
public class PlayerControlDefend : State<BasketPlayer>
{
	private static readonly PlayerControlDefend m_instance = new PlayerControlDefend();

	public static PlayerControlDefend instance
	{
		get { return m_instance; }
	}

	private bool m_waitRelease;

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = true;
		if (_player.net) return;
		_player.stop();
		m_waitRelease = ControlPlay.actionA || ControlPlay.actionB;
	}

	public override void Execute(BasketPlayer _player)
	{
		if (!_player.net)
		{
			if (_player.haveBall || _player.cpu || MatchManager.instance.attackingTeam == _player.team)
			{
				_player.stateMachine.endState(PlayerControlNeutro.instance);
				return;
			}
			if (!PlayerPickBallDo.looseBall(_player, 3f) && ControlPlay.m_directions != 0)
				_player.target = _player.position + ControlPlay.move;
			BasketPlayer owner = BasketCourt.ball.owner;
			// A dead ball is not played for.
			if (owner != null && (owner.team == _player.team || MatchManager.instance.stateMachine.current != MatchPlay.instance)) owner = null;
			if (m_waitRelease)
			{
				m_waitRelease = ControlPlay.actionA || ControlPlay.actionB;
			}
			else if (ControlPlay.actionA)
			{
				if (owner != null && (owner.position - _player.position).sqrMagnitude < 3f * 3f)
				{
					_player.stateMachine.changeState(PlayerSteal.instance.setData(owner.id));
				}
				else
				{
					BasketPlayer best = null;
					foreach (BasketPlayer mate in _player.team.players)
						if (mate != _player && (best == null || (mate.position - BasketCourt.ball.position2D).sqrMagnitude < (best.position - BasketCourt.ball.position2D).sqrMagnitude))
							best = mate;
					_player.team.onControl = best;
					best.stateMachine.changeState(PlayerControlDefend.instance, 1);
					_player.stateMachine.changeState(PlayerMoveToDefensivePosition.instance);
				}
				return;
			}
			else if (ControlPlay.actionB && owner != null)
			{
				_player.stateMachine.changeState(PlayerBlockJump.instance.sendMessage(true));
				return;
			}
		}
		if (!_player.atTarget)
		{
			_player.Play(_player.team.running ? "Correr" : "Trote", false);
		}
		else
		{
			_player.lookAt(BasketCourt.ball.position);
			_player.Play("Idle", false);
		}
	}
}
