using UnityEngine;

/// <summary>
/// El pase ha fallado: the receiver watches the ball go by for a second and then goes on.
/// </summary>
public class PlayerWaitLost : State<BasketPlayer>
{
	private static readonly PlayerWaitLost m_instance = new PlayerWaitLost();

	public static PlayerWaitLost instance
	{
		get { return m_instance; }
	}

	public override bool netOverride { get { return true; } }

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = false;
		_player.stop();
		_player.Play("Idle", false);
		_player.stateMachine.timeout = 1;
	}

	public override void Execute(BasketPlayer _player)
	{
		_player.lookAt(BasketCourt.ball.position);
	}

	public override void OnTimeout(BasketPlayer _player)
	{
		_player.stateMachine.flushNext();
		_player.stateMachine.endState(PlayerControlNeutro.instance);
	}
}
