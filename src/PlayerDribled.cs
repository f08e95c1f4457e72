using UnityEngine;

/// <summary>
/// Me han regateado: the beaten rival stumbles back until the clip ends, then goes on.
/// </summary>
public class PlayerDribled : State<BasketPlayer>
{
	private static readonly PlayerDribled m_instance = new PlayerDribled();

	public static PlayerDribled instance
	{
		get { return m_instance; }
	}

	public override bool netOverride { get { return true; } }

	public override changeableMode changeable { get { return changeableMode.forzado; } }

	private AnimationState m_animState;

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = false;
		_player.stop();
		m_animState = _player.Play("DefPasoAtras", false);
		m_animState.time = 0f;
	}

	public override void Execute(BasketPlayer _player)
	{
		if (!m_animState.enabled)
		{
			_player.stateMachine.flushNext();
			_player.stateMachine.endState(PlayerControlNeutro.instance);
		}
	}
}
