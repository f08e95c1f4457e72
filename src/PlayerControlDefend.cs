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
			if (owner != null && MatchManager.instance.stateMachine.current != MatchPlay.instance) owner = null;
			if (m_waitRelease)
			{
				m_waitRelease = ControlPlay.actionA || ControlPlay.actionB;
			}
			else if (stealOrBlock(_player, owner))
			{
				return;
			}
			else if (ControlPlay.actionA)
			{
				BasketPlayer best = null;
				foreach (BasketPlayer mate in _player.team.players)
					if (mate != _player && (best == null || (mate.position - BasketCourt.ball.position2D).sqrMagnitude < (best.position - BasketCourt.ball.position2D).sqrMagnitude))
						best = mate;
				_player.team.onControl = best;
				best.stateMachine.changeState(PlayerControlDefend.instance, 1);
				_player.stateMachine.changeState(PlayerMoveToDefensivePosition.instance);
				return;
			}
		}
		PlayerControlNeutro.OnMove(_player);
	}

	/// <summary>
	/// With a rival carrier _owner, A steals from him within 3 units and B jumps to block him. True
	/// if the player does either.
	/// </summary>
	public static bool stealOrBlock(BasketPlayer _player, BasketPlayer _owner)
	{
		if (_owner == null || _owner.team == _player.team) return false;
		if (ControlPlay.actionA && (_owner.position - _player.position).sqrMagnitude < 3f * 3f)
			_player.stateMachine.changeState(PlayerSteal.instance.setData(_owner.id));
		else if (ControlPlay.actionB)
			_player.stateMachine.changeState(PlayerBlockJump.instance.sendMessage(true));
		else
			return false;
		return true;
	}
}
