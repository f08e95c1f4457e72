using UnityEngine;

/// <summary>
/// Recepción de un pase: the receiver waits facing the ball and catches it when it comes within
/// 1 unit, or after 2 s if it is still his team's, and carries it.
/// </summary>
public class PlayerReceiveBall : State<BasketPlayer>
{
	private static readonly PlayerReceiveBall m_instance = new PlayerReceiveBall();

	public static PlayerReceiveBall instance
	{
		get { return m_instance; }
	}

	public override bool netOverride { get { return true; } }

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = false;
		_player.stop();
		_player.Play("IdlePasamela", false);
		_player.stateMachine.timeout = 2;
	}

	public override void Execute(BasketPlayer _player)
	{
		_player.lookAt(BasketCourt.ball.position);
		if (Utils.Distance2D(BasketCourt.ball.position, _player.position) < 1f) catchBall(_player);
	}

	public override void OnTimeout(BasketPlayer _player)
	{
		if (BasketCourt.ball.owner == null || BasketCourt.ball.owner.team == _player.team) catchBall(_player);
		else _player.stateMachine.endState(PlayerControlNeutro.instance);
	}

	private void catchBall(BasketPlayer _player)
	{
		BasketCourt.ball.owner = _player;
		BasketCourt.ball.stateMachine.changeState(BallGrab.instance);
		_player.team.onControl = _player;
		_player.Play("IdleCB", false);
		// The CPU goes straight to its attack states, which tell a pass just received by the
		// previous state.
		if (!_player.cpu) _player.stateMachine.endState(PlayerControlAttackCB.instance);
		else if (_player.mySide) _player.stateMachine.endState(CPUAttackingStillOnMySide.instance);
		else _player.stateMachine.endState(CPUPlayerControlAttack.instance);
	}
}
