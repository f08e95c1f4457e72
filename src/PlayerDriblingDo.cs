using UnityEngine;

/// <summary>
/// Regate: the carrier dribbles 3 units on toward the basket he attacks, then carries on (the CPU
/// in its attack states, which may shoot right after a dribble).
/// </summary>
public class PlayerDriblingDo : State<BasketPlayer>
{
	private static readonly PlayerDriblingDo m_instance = new PlayerDriblingDo();

	public static PlayerDriblingDo instance
	{
		get { return m_instance; }
	}

	public override bool netOverride { get { return true; } }

	public override changeableMode changeable { get { return changeableMode.forzado; } }

	private AnimationState m_animState;

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = true;
		Vector3 dir = _player.team.attackBasket.position2D - _player.position;
		dir.y = 0;
		_player.target = _player.position + dir.normalized * 3f;
		m_animState = _player.Play("Regate", false);
		m_animState.time = 0f;
	}

	public override void Execute(BasketPlayer _player)
	{
		if (m_animState.enabled) return;
		if (!_player.cpu || !_player.haveBall) _player.stateMachine.endState(PlayerControlNeutro.instance);
		else if (_player.mySide) _player.stateMachine.endState(CPUAttackingStillOnMySide.instance);
		else _player.stateMachine.endState(CPUPlayerControlAttack.instance);
	}
}
