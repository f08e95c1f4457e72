using UnityEngine;

/// <summary>
/// Parado, sin control. During live play it hands the player back to the neutral state, which
/// picks his next job.
/// </summary>
[NetState(PlayerStates.Wait)]
public class PlayerWait : State<BasketPlayer>
{
	private static readonly PlayerWait m_instance = new PlayerWait();

	public static PlayerWait instance
	{
		get { return m_instance; }
	}

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = false;
		_player.stop();
		if (!_player.net) _player.stateMachine.timeout = 1;
	}

	public override void Execute(BasketPlayer _player)
	{
		// Sent somewhere meanwhile (to rebound), he trots there.
		if (_player.moveMode && !_player.atTarget)
		{
			_player.Play("Trote", false);
		}
		else
		{
			_player.lookAt(BasketCourt.ball.position);
			_player.Play(_player.haveBall ? "IdleCB" : "Idle", false);
		}
	}

	public override void OnTimeout(BasketPlayer _player)
	{
		if (MatchManager.instance.stateMachine.current == MatchPlay.instance)
			_player.stateMachine.endState(PlayerControlNeutro.instance);
		else
			_player.stateMachine.timeout = 1;
	}
}
