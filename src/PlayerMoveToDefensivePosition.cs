using UnityEngine;

/// <summary>
/// Posición de defensa: while a rival has the ball, a player of the defending team keeps 1.5 units
/// from his mark on the way to the basket he defends (with no mark, 4 units out from it); he runs
/// for a loose ball if he is his team's nearest, and otherwise keeps where he is sent (rebounds).
/// In live play the CPU also jumps at a shot within 2 units and tries to steal from a carrier
/// within 1.5, each as often as the possession's budget allows.
/// </summary>
[NetState(PlayerStates.MoveToDefensivePosition)]
public class PlayerMoveToDefensivePosition : State<BasketPlayer>
{
	private static readonly PlayerMoveToDefensivePosition m_instance = new PlayerMoveToDefensivePosition();

	public static PlayerMoveToDefensivePosition instance
	{
		get { return m_instance; }
	}

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = true;
	}

	public override void Execute(BasketPlayer _player)
	{
		if (!_player.net)
		{
			if (_player.haveBall || MatchManager.instance.attackingTeam == _player.team || (!_player.cpu && _player.onControl))
			{
				_player.stateMachine.endState(PlayerControlNeutro.instance);
				return;
			}
			if (!PlayerPickBallDo.looseBall(_player, 100f) && BasketCourt.ball.owner != null)
			{
				Vector3 home = _player.team.homeBasket.position2D;
				Vector3 from = _player.cover != null ? _player.cover.position : _player.position;
				from.y = 0;
				Vector3 dir = (home - from).normalized;
				_player.target = _player.cover != null ? from + dir * 1.5f : home - dir * 4f;
				if (_player.cpu && defend(_player)) return;
			}
		}
		PlayerControlNeutro.OnMove(_player);
	}

	private bool defend(BasketPlayer _player)
	{
		BasketPlayer owner = BasketCourt.ball.owner;
		if (owner == null || owner.team == _player.team || MatchManager.instance.stateMachine.current != MatchPlay.instance) return false;
		float dist = Utils.Distance2D(owner.position, _player.position);
		int slot = _player.id % 5;
		State<BasketPlayer> action = owner.stateMachine.current;
		if (dist < 2f && (action == PlayerShotJump.instance || action == PlayerPreShot.instance || action == PlayerLayUp.instance || action == PlayerDunk.instance))
		{
			if (!Blackboard.instance.isBlockAllowed(slot)) return false;
			Blackboard.instance.ConsumeBlockAttempt(slot);
			if (!Utils.DicePonderation(_player.descriptor.values[10])) return false;
			_player.stateMachine.changeState(PlayerBlockJump.instance.sendMessage(true));
			return true;
		}
		if (dist < 1.5f && Blackboard.instance.isStealAllowed(slot))
		{
			Blackboard.instance.ConsumeStealAttempt(slot);
			if (!Utils.DicePonderation(_player.descriptor.values[10] / 2)) return false;
			_player.stateMachine.changeState(PlayerSteal.instance.setData(owner.id));
			return true;
		}
		return false;
	}
}
