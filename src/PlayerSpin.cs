using UnityEngine;

/// <summary>
/// Giro: the carrier spins past the rival in front of him, 2.5 units on and 0.8 to his right, and
/// goes on carrying the ball.
/// </summary>
[NetState(PlayerStates.Spin)]
public class PlayerSpin : State<BasketPlayer>
{
	private static readonly PlayerSpin m_instance = new PlayerSpin();

	public static PlayerSpin instance
	{
		get { return m_instance; }
	}

	public override bool netOverride { get { return true; } }

	public override changeableMode changeable { get { return changeableMode.forzado; } }

	protected AnimationState m_animState;

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = true;
		_player.allowCollisions = false;
		Vector3 to = _player.position + _player.transform.forward * 2.5f + _player.transform.right * 0.8f;
		to.y = 0;
		_player.target = to;
		m_animState = _player.Play("Giro", false);
		m_animState.time = 0f;
	}

	public override void Execute(BasketPlayer _player)
	{
		if (!m_animState.enabled || m_animState.time >= m_animState.length)
			_player.stateMachine.endState(PlayerControlAttackCB.instance);
	}

	public override void Exit(BasketPlayer _player)
	{
		_player.allowCollisions = true;
	}
}
