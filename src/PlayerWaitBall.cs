using UnityEngine;

/// <summary>
/// Espera una pelota que le llega (the tip-off receiver): plays the given reception clip facing
/// the ball and picks it up when it comes within 1.2 units, or after 2 s if nobody has it (else he goes
/// on).
/// </summary>
public class PlayerWaitBall : State<BasketPlayer>
{
	private static readonly PlayerWaitBall m_instance = new PlayerWaitBall();

	public static PlayerWaitBall instance
	{
		get { return m_instance; }
	}

	public override bool netOverride { get { return true; } }

	private string m_clip;

	public PlayerWaitBall setValue(string _clip)
	{
		m_clip = _clip;
		return this;
	}

	public override void Enter(BasketPlayer _player)
	{
		_player.moveMode = false;
		_player.stop();
		_player.lookAt(BasketCourt.ball.position, true);
		_player.Play(m_clip, false);
		if (!_player.net) _player.stateMachine.timeout = 2;
	}

	public override void Execute(BasketPlayer _player)
	{
		_player.lookAt(BasketCourt.ball.position);
		if (!_player.net && BasketCourt.ball.owner != _player && Utils.Distance2D(BasketCourt.ball.position, _player.position) < 1.2f)
			pick(_player);
	}

	public override void OnTimeout(BasketPlayer _player)
	{
		if (BasketCourt.ball.owner == null) pick(_player);
		else if (BasketCourt.ball.owner != _player) _player.stateMachine.endState(PlayerControlNeutro.instance);
	}

	private void pick(BasketPlayer _player)
	{
		// Taken at once so the request goes only once; the reply enters PlayerPickBallDo.
		BasketCourt.ball.owner = _player;
		CNetwork.getMessage<CMSGARBPickBall>().sendData(_player.id);
	}
}
