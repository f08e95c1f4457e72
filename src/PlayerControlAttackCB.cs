using UnityEngine;

/// <summary>
/// Control con balón: the human's ball carrier walks with the directions. B shoots (a lay-up
/// within 4.5 units of the basket, else a jump shot timed by its release); A passes to the
/// teammate most in front of him, or, with a rival close in front, spins past him when moving
/// and pushes him off when standing.
/// </summary>
[NetState(PlayerStates.ControlAttackCB)]
public class PlayerControlAttackCB : State<BasketPlayer>
{
	private static readonly PlayerControlAttackCB m_instance = new PlayerControlAttackCB();

	public static PlayerControlAttackCB instance
	{
		get { return m_instance; }
	}

	/// <summary>
	/// Buttons still held from the previous state are not a new press.
	/// </summary>
	protected bool m_waitRelease;

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = true;
		_player.team.onControl = _player;
		if (!_player.net) m_waitRelease = ControlPlay.actionA || ControlPlay.actionB;
	}

	public override void Execute(BasketPlayer _player)
	{
		if (!_player.net)
		{
			if (!holdsBall(_player))
				return;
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
					_player.stateMachine.changeState(shotJump);
				return;
			}
			else if (ControlPlay.actionA)
			{
				if (closeRival(_player) != null)
				{
					if (!_player.atTarget) _player.stateMachine.changeState(spin);
					else if (push != null) _player.stateMachine.changeState(push);
				}
				else
				{
					BasketPlayer receiver = passTarget(_player);
					if (receiver != null) _player.stateMachine.changeState(PlayerMakePass.instance.setValues(receiver, true));
				}
				return;
			}
		}
		OnMove(_player);
	}

	protected virtual State<BasketPlayer> shotJump { get { return PlayerShotJump.instance; } }
	protected virtual State<BasketPlayer> spin { get { return PlayerSpin.instance; } }
	protected virtual State<BasketPlayer> push { get { return PlayerPushHookedCB.instance; } }

	/// <summary>
	/// False, with control handed on, once the human no longer carries the ball.
	/// </summary>
	protected virtual bool holdsBall(BasketPlayer _player)
	{
		if (_player.haveBall && !_player.cpu)
			return true;
		_player.stateMachine.endState(PlayerControlNeutro.instance);
		return false;
	}

	protected void OnMove(BasketPlayer _player)
	{
		if (!_player.atTarget)
		{
			_player.Play("TroteCB", false);
		}
		else
		{
			_player.lookAt(_player.team.attackBasket.position);
			_player.Play("IdleCB", false);
		}
	}

	/// <summary>
	/// A rival under 1.5 units away and less than 75 degrees off the player's front.
	/// </summary>
	protected static BasketPlayer closeRival(BasketPlayer _player)
	{
		foreach (BasketPlayer rival in _player.team.opponent.players)
			if ((rival.position - _player.position).sqrMagnitude < 1.5f * 1.5f && _player.getUAngle(rival.position) < 75f)
				return rival;
		return null;
	}

	/// <summary>
	/// The teammate at the smallest angle from the player's front.
	/// </summary>
	protected static BasketPlayer passTarget(BasketPlayer _player)
	{
		BasketPlayer best = null;
		float bestAngle = 360f;
		foreach (BasketPlayer mate in _player.team.players)
		{
			if (mate == _player) continue;
			float angle = _player.getUAngle(mate.position);
			if (angle < bestAngle)
			{
				bestAngle = angle;
				best = mate;
			}
		}
		return best;
	}
}
