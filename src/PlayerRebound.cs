using UnityEngine;

/// <summary>
/// Rebote: the server has chosen this player and sent the ball to him. He waits under it and
/// jumps for it when it comes within 1.5 units, or after 1.5 s.
/// </summary>
public class PlayerRebound : State<BasketPlayer>
{
	private static readonly PlayerRebound m_instance = new PlayerRebound();

	public static PlayerRebound instance
	{
		get { return m_instance; }
	}

	public override bool netOverride { get { return true; } }

	public override changeableMode changeable { get { return changeableMode.forzado; } }

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = false;
		_player.stop();
		_player.Play("Idle", false);
		_player.stateMachine.timeout = 1.5f;
	}

	public override void Execute(BasketPlayer _player)
	{
		_player.lookAt(BasketCourt.ball.position);
		if (Utils.Distance2D(BasketCourt.ball.position, _player.position) < 1.5f)
			_player.stateMachine.endState(PlayerReboundDo.instance);
	}

	public override void OnTimeout(BasketPlayer _player)
	{
		_player.stateMachine.endState(PlayerReboundDo.instance);
	}
}
