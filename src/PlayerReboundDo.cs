using UnityEngine;

/// <summary>
/// Coge el rebote: the rebounder grabs the ball in the air (MatchPlay gives his team the attack while
/// play is live), and when he lands he carries it (the CPU in its attack states, which tell a rebound
/// by the previous state).
/// </summary>
public class PlayerReboundDo : State<BasketPlayer>
{
	private static readonly PlayerReboundDo m_instance = new PlayerReboundDo();

	public static PlayerReboundDo instance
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
		m_animState = _player.Play("Rebote", false);
		m_animState.time = 0f;
		BasketCourt.ball.owner = _player;
		BasketCourt.ball.stateMachine.changeState(BallGrab.instance);
		_player.team.onControl = _player;
	}

	public override void Execute(BasketPlayer _player)
	{
		if (m_animState.enabled) return;
		if (!_player.cpu) _player.stateMachine.endState(PlayerControlAttackCB.instance);
		else if (_player.mySide) _player.stateMachine.endState(CPUAttackingStillOnMySide.instance);
		else _player.stateMachine.endState(CPUPlayerControlAttack.instance);
	}
}
