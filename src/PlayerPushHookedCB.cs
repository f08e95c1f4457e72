using UnityEngine;

/// <summary>
/// Empujón: the carrier, held up by a rival pressing on him, pushes him off; the rival stumbles
/// back and the carrier goes on with the ball.
/// </summary>
[NetState(PlayerStates.PushHookedCB)]
public class PlayerPushHookedCB : State<BasketPlayer>
{
	private static readonly PlayerPushHookedCB m_instance = new PlayerPushHookedCB();

	public static PlayerPushHookedCB instance
	{
		get { return m_instance; }
	}

	public override bool netOverride { get { return true; } }

	protected AnimationState m_animState;

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = false;
		_player.stop();
		m_animState = _player.Play("Empujon", false);
		m_animState.time = 0f;
		BasketPlayer hooker = null;
		foreach (BasketPlayer rival in _player.team.opponent.players)
			if ((rival.position - _player.position).sqrMagnitude < 2f * 2f && (hooker == null || (rival.position - _player.position).sqrMagnitude < (hooker.position - _player.position).sqrMagnitude))
				hooker = rival;
		if (hooker != null)
		{
			_player.lookAt(hooker.position, true);
			hooker.stateMachine.changeState(PlayerDribled.instance, 1);
		}
	}

	public override void Execute(BasketPlayer _player)
	{
		if (!m_animState.enabled)
			_player.stateMachine.endState(PlayerControlAttackCB.instance);
	}
}
